using System;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The settings the first patch added. They are saved as a block of their own, so the
    /// original settings block and its version stay as they were.
    /// </summary>
    public class SettingsAddenda1 : IMemCardSavable
    {
        // NOTE: IncreaseMemCardVersion by one when the tied class *in any way* gets changed
        private const int MEMCARD_VERSION = 0;

        [Serializable]
        public class Patch1Data
        {
            /// <summary>
            /// Scales the car shake effect; 0 turns it off.
            /// </summary>
            public float shakeAmt;

            public Patch1Data()
            {
                shakeAmt = 1.0f;
            }
        }

        private Patch1Data m_patch1;

        public SettingsAddenda1()
        {
            m_patch1 = new Patch1Data();

            MemCardSystem.RegisterSavable("SettingsAddenda1", MEMCARD_VERSION, 0, this);
        }

        public Patch1Data GetSettingsAddendum1Data()
        {
            return m_patch1;
        }

        void IMemCardSavable.ResetSaveDataGameYearAgnostic()
        {
            m_patch1 = new Patch1Data();
        }

        void IMemCardSavable.ResetSaveDataGameYearDependent()
        {
        }

        object IMemCardSavable.GetSaveDataGameYearAgnostic()
        {
            return m_patch1;
        }

        object IMemCardSavable.GetSaveDataGameYearDependent()
        {
            return null;
        }

        bool IMemCardSavable.NotifyLoadGameYearAgnostic(object data)
        {
            Patch1Data d = data as Patch1Data;
            if (d == null)
            {
                return false;
            }

            m_patch1 = d;
            return true;
        }

        bool IMemCardSavable.NotifyLoadGameYearDependent(object data)
        {
            return true;
        }
    }
}
