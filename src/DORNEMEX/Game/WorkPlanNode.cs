using DORNEMEX;
using DORNEMEX.GameState;
using System;

namespace DORNEMEX.Game
{
  /// <summary>
  /// One entry in a bay's work plan; only entries with isAssigned set count toward chassis stats.
  /// </summary>
  [Serializable]
  public class WorkPlanNode
  {
    /// <summary>
    /// Must match the id of a part in the bay's parts array.
    /// </summary>
    public CarPartId carPartId;
    public bool isAssigned;
    public bool workDone;
    public TeamChassisType chassisType;
    public TeamDepartmentType departmentType;

    public WorkPlanNode() { }

    public WorkPlanNode(CarPartId car_part_id, bool is_assigned, bool work_done, TeamChassisType chassis_type, TeamDepartmentType department_type)
    {
      carPartId = car_part_id;
      isAssigned = is_assigned;
      workDone = work_done;
      chassisType = chassis_type;
      departmentType = department_type;
    }
  }
}
