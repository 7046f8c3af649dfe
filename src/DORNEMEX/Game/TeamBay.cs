using DORNEMEX.GameState;
using System;

namespace DORNEMEX.Game
{
  /// <summary>
  /// One driver's garage: departments, owned and purchasable parts, and work plans.
  /// </summary>
  [System.Serializable]
  public class TeamBay
  {
    public PersonaId driverId;
    public TeamDepartment[] departments;
    public CarPart[] parts;
    public CarPart[] purchasableParts;
    public WorkPlanNode[] workPlans;
    public TeamPitCrew pitCrew;
    public int carPartCap;
    /// <summary>
    /// Bays currently build exactly one chassis.
    /// </summary>
    public const int CHASSIS_COUNT_MAX = 1;

    public TeamBay() { }

    public TeamBay (PersonaId driver_id, 
                    TeamDepartment[] departs, 
                    CarPart[] cps, 
                    CarPart[] purchasable_parts, 
                    WorkPlanNode[] work_plans,
                    int car_part_cap)
    {
      driverId = driver_id;
      departments = departs;
      parts = cps;
      purchasableParts = purchasable_parts;
      workPlans = work_plans;
      carPartCap = car_part_cap;
    }

    /// <summary>
    /// Sums performance skill of assigned parts for this department, capped at 30 to match
    /// TeamChassis.STAT_MAX.
    /// </summary>
    private int calc_skill(TeamDepartmentType skill_type, 
                           CarPart[] car_part_list, 
                           WorkPlanNode[] work_plans)
    {
      int wp_skill = 0;

      for (int ii = 0; ii < work_plans.Length; ++ii)
      {
        if(work_plans[ii].isAssigned)
        {
          // Array.Find returns null when no part matches, so each assigned plan needs a matching
          // part.
          CarPart part = Array.Find<CarPart>(car_part_list, delegate(CarPart cp) { return cp.id == work_plans[ii].carPartId; } );
          
          if (part.GetPartType() == skill_type)
          {
            wp_skill += part.GetPerformanceSkill();
          }
        }
      }

      return DORNEMEXMath.iMin(wp_skill, 30);
    }

    /// <summary>
    /// Always returns one dirt banked chassis with stats rebuilt from the current work plans.
    /// </summary>
    public TeamChassis[] GetAllChassis()
    {
      // get_skill_type from work plans
      int engine = calc_skill(TeamDepartmentType.TDT_ENGINE, this.parts, this.workPlans);
      int chassis = calc_skill(TeamDepartmentType.TDT_CHASSIS, this.parts, this.workPlans);
      int suspension = calc_skill(TeamDepartmentType.TDT_SUSPENSION, this.parts, this.workPlans);
      int tires = calc_skill(TeamDepartmentType.TDT_TIRES, this.parts, this.workPlans);
      int wings = calc_skill(TeamDepartmentType.TDT_WINGS, this.parts, this.workPlans);

      return new TeamChassis[] { new TeamChassis(engine, chassis, suspension, tires, wings, TeamChassisType.TCT_DIRT_BANKED) };
    }
  }
}
