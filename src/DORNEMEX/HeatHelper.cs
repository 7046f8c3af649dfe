namespace DORNEMEX
{
    /// <summary>
    /// Finding and naming the stages of a heats event. Stages are numbered in running order; within
    /// a type they are counted by sequence, so the last MAIN is the A main and the one before it the
    /// B main.
    /// </summary>
    public static class HeatHelper
    {
        public const int B_MAIN_TRANSFERS = 4;

        /// <summary>
        /// The index of the seq-th stage of type t, or -1.
        /// </summary>
        public static int FindStageByTypeAndSequence(PhysType.HMStageType t, int seq)
        {
            if (seq < 0)
            {
                return -1;
            }
            int n = 0;
            for (int i = 0; i < PhysDLL.HMGetStageCount(); ++i)
            {
                if (PhysDLL.HMGetStageType(i) == t)
                {
                    if (n == seq)
                    {
                        return i;
                    }
                    n++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Where the stage comes among the stages of type t, or -1 when it is not of that type.
        /// </summary>
        public static int FindStageSequenceIndex(PhysType.HMStageType t, int stage_idx)
        {
            if (stage_idx < 0 || stage_idx >= PhysDLL.HMGetStageCount() || PhysDLL.HMGetStageType(stage_idx) != t)
            {
                return -1;
            }
            int n = 0;
            for (int i = 0; i < stage_idx; ++i)
            {
                if (PhysDLL.HMGetStageType(i) == t)
                {
                    n++;
                }
            }
            return n;
        }

        public static int GetNumberOfStagesByType(PhysType.HMStageType t)
        {
            int n = 0;
            for (int i = 0; i < PhysDLL.HMGetStageCount(); ++i)
            {
                if (PhysDLL.HMGetStageType(i) == t)
                {
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// The letter of a main: the last is A, the one before it B, and so on.
        /// </summary>
        static char main_letter(int stage_idx)
        {
            int seq = FindStageSequenceIndex(PhysType.HMStageType.MAIN, stage_idx);
            int from_last = GetNumberOfStagesByType(PhysType.HMStageType.MAIN) - 1 - seq;
            return (char)('A' + System.Math.Max(0, from_last));
        }

        public static string GetStageName(int stage_idx)
        {
            PhysType.HMStageType t = PhysDLL.HMGetStageType(stage_idx);
            switch (t)
            {
                case PhysType.HMStageType.HEAT:
                case PhysType.HMStageType.QUALIFY:
                    return string.Format("Heat {0}", FindStageSequenceIndex(t, stage_idx) + 1);
                case PhysType.HMStageType.QUALIFY_DASH:
                    return "Dash";
                default:
                    return string.Format("{0} Main", main_letter(stage_idx));
            }
        }

        public static string GetStageShortName(int stage_idx)
        {
            PhysType.HMStageType t = PhysDLL.HMGetStageType(stage_idx);
            switch (t)
            {
                case PhysType.HMStageType.HEAT:
                case PhysType.HMStageType.QUALIFY:
                    return string.Format("H{0}", FindStageSequenceIndex(t, stage_idx) + 1);
                case PhysType.HMStageType.QUALIFY_DASH:
                    return "Dash";
                default:
                    return main_letter(stage_idx).ToString();
            }
        }

        /// <summary>
        /// What a player racing the stage is out to do.
        /// </summary>
        public static string GetStageGoalText(int stage_idx)
        {
            PhysType.HMStageType t = PhysDLL.HMGetStageType(stage_idx);
            switch (t)
            {
                case PhysType.HMStageType.HEAT:
                case PhysType.HMStageType.QUALIFY:
                    return "Finish high to earn a starting spot in the A Main";
                case PhysType.HMStageType.QUALIFY_DASH:
                    return "Win the Dash to start the A Main from the pole";
                default:
                    if (main_letter(stage_idx) == 'A')
                    {
                        return "Win the A Main";
                    }
                    return string.Format("Finish in the top {0} to transfer", B_MAIN_TRANSFERS);
            }
        }

        public static bool IsAnyPlayerParticipatingInStage(int stage_idx)
        {
            if (stage_idx < 0)
            {
                return false;
            }
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            for (int p = 0; p < gm.GetPlayerCount(); ++p)
            {
                if (PhysDLL.HMIsCarParticipatingInStage(stage_idx, gm.GetPlayerCar(p)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
