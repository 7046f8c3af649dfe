/*
 * Holds one car department's type, display name, description, chassis quality cap and level. The
 * constructor stores the numbers and derives the name and description from the type through two
 * switch lookups. The Serializable attribute lets these five public fields be stored as plain
 * data.
 */
using System;
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.Game {
  [Serializable]
  public class TeamDepartment {
    public TeamDepartmentType type;
    public string name;
    public string description;
    public int chassisQualityMax;
    public int level;

    private const string CHASSIS_NAME = "Chassis";
    private const string ENGINE_NAME = "Engine";
    private const string SUSPENSION_NAME = "Suspension";
    private const string TIRES_NAME = "Tires";
    private const string WINGS_NAME = "Wings";

    /// <summary>
    /// The &lt;style="Accent"&gt; tags are rich-text markup kept inside the string for the text
    /// display to interpret; only the inner quotes are C# escapes.
    /// </summary>
    private const string CHASSIS_DESC = "The chassis is the <style=\"Accent\">main structure</style> of the car. Its construction and material impact the <style=\"Accent\">weight, aerodynamics, and speed</style> of the car while racing. A chassis's frame also helps protect the driver and engine.";
    private const string ENGINE_DESC = "All the power comes from the car's engine. A better engine will produce <style=\"Accent\">more power</style> over a <style=\"Accent\">longer period of time</style>. Since they consist of many complex components, engines tend to be expensive investments.";
    private const string SUSPENSION_DESC = "The suspension system impacts the <style=\"Accent\">control and handling</style> of the car. It consists of a multitude of components, including the shock absorbers, sway bars, steering assembly, and braking system.";
    private const string TIRES_DESC = "Fresh tires are critical for <style=\"Accent\">maintaining traction</style> on a variety of surfaces. This directly impacts the <style=\"Accent\">handling</style> of the car. Because the tread wears quickly, tires need to be replaced more frequently than other car parts.";
    private const string WINGS_DESC = "The wings control the <style=\"Accent\">flow of air</style> around a car while it races. This affects <style=\"Accent\">handling</style> through the effect of downforce as well as <style=\"Accent\">speed</style> through the effect of drag.";

    /// <summary>
    /// name and description are computed only here, so assigning type afterwards leaves them
    /// unchanged.
    /// </summary>
    public TeamDepartment(TeamDepartmentType t, int chassis_quality_max, int lvl) {
      type = t;
      chassisQualityMax = chassis_quality_max;
      level = lvl;

      name = get_name(type);
      description = get_description(type);
    }
    
    /// <summary>
    /// Any type value without a case gets an empty description rather than an error.
    /// </summary>
    private string get_description(TeamDepartmentType t) {
      switch (t) {
        case TeamDepartmentType.TDT_CHASSIS: return CHASSIS_DESC;
        case TeamDepartmentType.TDT_ENGINE: return ENGINE_DESC;
        case TeamDepartmentType.TDT_SUSPENSION: return SUSPENSION_DESC;
        case TeamDepartmentType.TDT_TIRES: return TIRES_DESC;
        case TeamDepartmentType.TDT_WINGS: return WINGS_DESC;
        default: return String.Empty;
      }
    }
    
    /// <summary>
    /// Mirrors get_description: a department type needs a case in both switches, or it shows a
    /// blank name.
    /// </summary>
    private string get_name(TeamDepartmentType t) {
      switch (t) {
        case TeamDepartmentType.TDT_CHASSIS: return CHASSIS_NAME;
        case TeamDepartmentType.TDT_ENGINE: return ENGINE_NAME;
        case TeamDepartmentType.TDT_SUSPENSION: return SUSPENSION_NAME;
        case TeamDepartmentType.TDT_TIRES: return TIRES_NAME;
        case TeamDepartmentType.TDT_WINGS: return WINGS_NAME;
        default: return String.Empty;
      }
    }
  }; // End of type

} // End of namespace
