// Stands in for the native physics engine's host bridge: CPhysInitializer hands the host's
// providers to the engine before a race starts, and takes them back when the race is torn down.
using NHostData;
using PhysicsSDK;

namespace DLLBridge
{
    public class CPhysInitializer
    {
        /// <summary>
        /// Gives the engine one host provider. The engine uses the ones it knows (records, pit
        /// tasks, value files) and keeps the rest only for the bridge's lifetime.
        /// </summary>
        public void AddItem(object item)
        {
            if (item is IRecordProvider rp)
            {
                RaceSim.s_record = rp;
            }
            if (item is IPitTasksProvider pt)
            {
                RaceSim.s_pit_tasks = pt;
            }
            if (item is IValueFileObjectCollectionProvider vf)
            {
                RaceSim.s_value_files = vf;
            }
        }

        /// <summary>
        /// The pit tasks provider with the provider of the crew's pit phobia settings.
        /// </summary>
        public void AddPitTasksItem(IPitTasksProvider pit_tasks, object pit_phob)
        {
            AddItem(pit_tasks);
            AddItem(pit_phob);
        }

        /// <summary>
        /// The pit info provider with the stalls it reads.
        /// </summary>
        public void AddPitInfoItem(object pit_info, object pit_stalls)
        {
            AddItem(pit_info);
            AddItem(pit_stalls);
        }

        public void Destroy()
        {
            RaceSim.s_record = null;
            RaceSim.s_pit_tasks = null;
            RaceSim.s_value_files = null;
        }
    }
}
