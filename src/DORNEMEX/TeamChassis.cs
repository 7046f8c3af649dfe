using DORNEMEX.GameState;
using DORNEMEX.Utility;
using System;

namespace DORNEMEX
{
  /// <summary>
  /// Per-department stat values, each expected within STAT_MIN to STAT_MAX.
  /// </summary>
  [System.Serializable]
  public class TeamChassis
  {
    public const int STAT_MIN = 0;
    public const int STAT_MAX = 30;

    public string name;
    public int engine;
    public int chassis;
    public int suspension;
    public int tires;
    public int wings;
    public bool needsRepairs;
    public TeamChassisType type;      
    
    /// <summary>
    /// A default chassis has all stats at STAT_MIN and no type or name set.
    /// </summary>
    public TeamChassis()
    {
      engine = STAT_MIN;
      chassis = STAT_MIN;
      suspension = STAT_MIN;
      tires = STAT_MIN;
      wings = STAT_MIN;
    }

    public TeamChassis(
      int e,
      int c,
      int s,
      int t,
      int w,
      TeamChassisType chassis_type)
    {
      engine = e;
      chassis = c;
      suspension = s;
      tires = t;
      wings = w;
      type = chassis_type;      
      name = CareerProgressUtil.GetChassisName(chassis_type);
    }

    /// <summary>
    /// Copies stats and type, and rebuilds the name from the type; needsRepairs is not copied.
    /// </summary>
    public TeamChassis(TeamChassis c)
    {
      engine = c.engine;
      chassis = c.chassis;
      suspension = c.suspension;
      tires = c.tires;
      wings = c.wings;
      type = c.type;
      name = CareerProgressUtil.GetChassisName(c.type);
    }
  }
}
