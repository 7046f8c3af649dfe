/*
 * Gathers a team's chassis types, car parts, per-area chassis start values, department levels,
 * pit-crew levels and league into one plain data object. The full constructor copies each
 * parameter into a field in order. It does no validation, so any checks fall to the code that
 * reads the fields.
 */
using DORNEMEX.GameState;

namespace DORNEMEX.Game
{
    public class TeamFacilityConfig
    {
        /// <summary>
        /// The full constructor stores these array references directly, so later changes the caller
        /// makes to its arrays show up here.
        /// </summary>
        public TeamChassisType[] allChassisTypes;
        public CarPart[] carParts;

        public int engineChassisStart;
        public int chassisChassisStart;
        public int suspensionChassisStart;
        public int tiresChassisStart;
        public int wingsChassisStart;

        public int facilityLevel;
        public int engineDepartmentLevel;
        public int aerodynamicsDepartmentLevel;
        public int suspensionDepartmentLevel;
        public int tiresDepartmentLevel;
        public int wingsDepartmentLevel;
        public int pitCrewAccuracyLevel;
        public int pitCrewSpeedLevel;

        public LeagueType league;

        /// <summary>
        /// Leaves both arrays null, every level and start value at zero, and league at the enum's
        /// default value.
        /// </summary>
        public TeamFacilityConfig() {}

        /// <summary>
        /// Arguments are matched by position. The aerodynamics_chassis_start parameter fills
        /// chassisChassisStart, and chassis_department_level fills aerodynamicsDepartmentLevel, so
        /// callers must follow the parameter order rather than the field names.
        /// </summary>
        public TeamFacilityConfig(
                TeamChassisType[]   all_chassis_types,
                CarPart[]		   car_parts,
                int					engine_chassis_start,
                int					aerodynamics_chassis_start,
                int					suspension_chassis_start,
                int					tires_chassis_start,
                int					wings_chassis_start,
                int					facility_level,
                int					engine_department_level,
                int					chassis_department_level,
                int					suspension_department_level,
                int					tires_department_level,
                int					wings_department_level,
                int					pit_crew_accuracy_level,
                int					pit_crew_speed_level,
                LeagueType          league_type )
        {
            allChassisTypes = all_chassis_types;
            carParts = car_parts;

            engineChassisStart = engine_chassis_start;
            // Takes the value passed as aerodynamics_chassis_start.
            chassisChassisStart = aerodynamics_chassis_start;
            suspensionChassisStart = suspension_chassis_start;
            tiresChassisStart = tires_chassis_start;
            wingsChassisStart = wings_chassis_start;

            facilityLevel = facility_level;
            engineDepartmentLevel = engine_department_level;
            // Takes the value passed as chassis_department_level.
            aerodynamicsDepartmentLevel = chassis_department_level;
            suspensionDepartmentLevel = suspension_department_level;
            tiresDepartmentLevel = tires_department_level;
            wingsDepartmentLevel = wings_department_level;
            pitCrewAccuracyLevel = pit_crew_accuracy_level;
            pitCrewSpeedLevel = pit_crew_speed_level;

            league = league_type;
        }
    }
}
