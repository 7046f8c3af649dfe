/*
 * Builds and serves fixed team-economy tables for the cup, xfinity and truck leagues: a 90-row car
 * part catalog, and per-league pricing, upgrade, training and chassis tables. Each league also
 * gets three starting facility configs, chosen by team rank. The constructor must run before any
 * static getter. It registers the instance, prices every catalog row for each league through
 * generate_car_part_series_info_pool, and packs each league's tables into a
 * StaticTeamFacilityData. It then stores the ranked configs and the logo list in static fields.
 * Callers then read everything through static methods keyed by league, team, or brand.
 */
using DORNEMEX.GameState;
using System;
using UnityEngine;

namespace DORNEMEX.Game
{
    /// <summary>
    /// All lookup state is static, but the constructor is what fills it. The static getters
    /// therefore work only after one instance has been built, and each new instance overwrites the
    /// shared tables.
    /// </summary>
    public class TeamDataLibrary : Types.Singleton<TeamDataLibrary>
    {
        /// <summary>
        /// Team purchase prices for each league. Each is passed as the first argument of that
        /// league's StaticTeamFacilityData in the constructor.
        /// </summary>
        private const int CUP_TEAM_PRICE = 5000;
        private const int XFINITY_TEAM_PRICE = 2000;
        private const int TRUCK_TEAM_PRICE = 250;

        /// <summary>
        /// Used here only in the part-value formula, as a fixed step per rank above 1: rank 1 adds
        /// 0, rank 2 adds 20 and rank 3 adds 40 to a part's base score before league pricing
        /// multiplies it.
        /// </summary>
        private const int DIRT_TEAM_PRICE = 20;

        /// <summary>
        /// These equal the literal ratings 98, 89 and 81 written into the rank 5, 4 and 3 facility
        /// configs below. Those configs do not read the constants, so changing one leaves the other
        /// as it is.
        /// </summary>
        public const int RANK_A_RATING = 98;
        public const int RANK_B_RATING = 89;
        public const int RANK_C_RATING = 81;

        /// <summary>
        /// All three skill caps share the value 30.
        /// </summary>
        public const int EMPLOYEE_HIGH_SKILL_CAP = 30;
        public const int EMPLOYEE_MED_SKILL_CAP = 30;
        public const int EMPLOYEE_LOW_SKILL_CAP = 30;

        /// <summary>
        /// Public inclusive bounds of a 1-to-5 scale; the catalog rows are not checked against them
        /// in this class.
        /// </summary>
        public const int DURABILITY_MIN = 1;
        public const int DURABILITY_MAX = 5;

        /// <summary>
        /// Matches the catalog layout: each of the five departments has 18 rows, made of three
        /// ranks of six parts.
        /// </summary>
        public const int DEPARTMENT_PART_COUNT = 18;

        /// <summary>
        /// Display strings handed out by GetBrandName, one for each brand it handles.
        /// </summary>
        public const string BUDGET_BRAND_NAME = "Budget Brand";
        public const string DURABILITY_BRAND_NAME = "Durability Brand";
        public const string PERFORMANCE_BRAND_NAME = "Performance Brand";
        public const string PREMIUM_BRAND_NAME = "Premium Brand";

        /// <summary>
        /// Holds one value for each team rank from three to five and selects among them by rank
        /// number. It is used to store each league's three starting facility configs.
        /// </summary>
        private class RankedBundle<T>
        {
            /// <summary>
            /// All three slots are set together by the three-argument constructor and are not
            /// changed after that.
            /// </summary>
            private T threeStar;
            private T fourStar;
            private T fiveStar;

            /// <summary>
            /// Leaves all three slots at default(T), which is null for class types such as
            /// TeamFacilityConfig.
            /// </summary>
            public RankedBundle()
            {
            }

            public RankedBundle(T three_star, T four_star, T five_star)
            {
                threeStar = three_star;
                fourStar = four_star;
                fiveStar = five_star;
            }

            /// <summary>
            /// Maps rank 3, 4 and 5 to their slots. Any other number, such as 0, 2 or 6, falls back
            /// to the three-star value rather than failing, so an out-of-range team ranking still
            /// gets a config.
            /// </summary>
            public T GetByRank(int rank)
            {
                switch(rank)
                {
                    case 3:
                        return threeStar;
                    case 4:
                        return fourStar;
                    case 5:
                        return fiveStar;

                    // The fallback for any rank outside 3 to 5 is the lowest tier.
                    default:
                        return threeStar;
                };
            }
        }

        /// <summary>
        /// The catalog order is load-bearing. Facility configs pick parts by array position (for
        /// example, index 2 is the row with CarPartId 6, not id 2), and each league's series pool
        /// is built parallel to this array. Inserting or reordering rows shifts every
        /// position-based reference. Rows run engine, chassis, suspension, tires, wings, with 18
        /// per department in ranks 1 to 3. The rank column is used as an index into pricesPerTick,
        /// so it must stay within that array's four slots.
        /// </summary>
        static private CarPartInfo[] m_car_part_infos = new CarPartInfo[]
        {
            new CarPartInfo(new CarPartId(0), "Steel Standard Block", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 2, 1, 1, 0 }, 50, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(3), "Steel Heavy Duty Block", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 3, 2, 1, 0 }, 77, 4, 3, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(6), "Steel Heavy Duty Block Plus", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 7, 5, 2, 0 }, 89, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(7), "Steel Performance Block Plus", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 9, 7, 3, 0 }, 58, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(10), "Steel Performance Block", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 4, 3, 1, 0 }, 50, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(13), "High Precision - Steel Combo Block", 1, TeamDepartmentType.TDT_ENGINE, new int[] { 10, 8, 4, 1 }, 89, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(14), "Chromium Standard Block", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 12, 10, 6, 1 }, 52, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(17), "Chromium Heavy Duty Block", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 13, 11, 7, 1 }, 79, 4, 3, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(20), "Chromium Heavy Duty Block Plus", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 17, 15, 11, 2 }, 91, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(21), "Chromium Performance Block Plus", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 19, 17, 13, 3 }, 60, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(24), "Chromium Performance Block", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 14, 12, 8, 2 }, 52, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(27), "High Precision - Chromium Combo Block", 2, TeamDepartmentType.TDT_ENGINE, new int[] { 20, 18, 14, 3 }, 91, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(28), "Aluminum Standard Block", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 22, 20, 16, 4 }, 54, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(31), "Aluminum Heavy Duty Block", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 23, 21, 17, 4 }, 82, 4, 3, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(34), "Aluminum Heavy Duty Block Plus", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 27, 25, 21, 5 }, 94, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(35), "Aluminum Performance Block Plus", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 29, 27, 23, 5 }, 62, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(38), "Aluminum Performance Block", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 24, 22, 18, 4 }, 54, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(41), "High Precision - Aluminum Combo Block", 3, TeamDepartmentType.TDT_ENGINE, new int[] { 30, 28, 24, 6 }, 94, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(42), "Steel Standard", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 2, 1, 1, 0 }, 70, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(45), "Steel Durable", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 3, 2, 1, 0 }, 107, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(47), "Steel Performance", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 4, 3, 1, 0 }, 70, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(49), "Steel Durable Plus", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 7, 5, 2, 0 }, 123, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(53), "Steel Performance Plus", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 9, 7, 3, 0 }, 81, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(55), "High Precision - Steel Combo", 1, TeamDepartmentType.TDT_CHASSIS, new int[] { 10, 8, 4, 1 }, 123, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(56), "Aluminum Standard", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 12, 10, 6, 1 }, 72, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(59), "Aluminum Durable", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 13, 11, 7, 1 }, 109, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(60), "Aluminum Performance", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 14, 12, 8, 2 }, 72, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(63), "Aluminum Durable Plus", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 17, 15, 11, 2 }, 125, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(67), "Aluminum Performance Plus", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 19, 17, 13, 3 }, 83, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(69), "High Precision - Aluminum Combo", 2, TeamDepartmentType.TDT_CHASSIS, new int[] { 20, 18, 14, 3 }, 125, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(70), "Titanium Standard", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 22, 20, 16, 4 }, 74, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(73), "Titanium Durable", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 23, 21, 17, 1 }, 113, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(74), "Titanium Preformance", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 24, 22, 18, 4 }, 74, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(77), "Titanium Durable Plus", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 27, 25, 21, 5 }, 130, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(81), "Titanium Performance Plus", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 29, 27, 23, 5 }, 85, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(83), "High Precision - Titanium Combo", 3, TeamDepartmentType.TDT_CHASSIS, new int[] { 30, 28, 24, 6 }, 130, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(84), "Steel Standard Kit", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 2, 1, 1, 0 }, 40, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(88), "Steel Durable Kit", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 3, 2, 1, 0 }, 61, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(89), "Steel Performance Kit", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 4, 3, 1, 0 }, 40, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(92), "Steel Durable Kit Plus", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 7, 5, 2, 0 }, 70, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(96), "Steel Performance Kit Plus", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 9, 7, 3, 0 }, 46, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(98), "High Precision - Steel Combo Kit", 1, TeamDepartmentType.TDT_SUSPENSION, new int[] { 10, 8, 4, 1 }, 70, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(99), "Aluminum Standard Kit", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 12, 10, 6, 1 }, 42, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(102), "Aluminum Durable Kit", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 13, 11, 7, 1 }, 63, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(103), "Aluminum Performance Kit", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 14, 12, 8, 2 }, 42, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(106), "Aluminum Durable Kit Plus", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 17, 15, 11, 2 }, 72, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(110), "Aluminum Performance Kit Plus", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 19, 17, 13, 3 }, 48, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(112), "High Precision - Aluminum Combo Kit", 2, TeamDepartmentType.TDT_SUSPENSION, new int[] { 20, 18, 14, 3 }, 72, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(113), "Titanium Standard Kit", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 22, 20, 16, 4 }, 44, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(116), "Titanium Durable Kit", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 23, 21, 17, 4 }, 68, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(117), "Titanium Performance Kit", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 24, 22, 18, 4 }, 44, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(120), "Titanium Durable Kit Plus", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 27, 25, 21, 5 }, 78, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(124), "Titanium Performance Kit Plus", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 29, 27, 23, 5 }, 51, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(126), "High Precision - Titanium Combo Kit", 3, TeamDepartmentType.TDT_SUSPENSION, new int[] { 30, 28, 24, 6 }, 78, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(127), "Standard D-20 Compound Set", 1, TeamDepartmentType.TDT_TIRES, new int[] { 2, 1, 1, 0 }, 30, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(130), "Durability RD-20 Compound Set", 1, TeamDepartmentType.TDT_TIRES, new int[] { 3, 2, 1, 0 }, 46, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(131), "Performance H-20 Compound Set", 1, TeamDepartmentType.TDT_TIRES, new int[] { 4, 3, 1, 0 }, 30, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(134), "Durable RD-40 Compound Set Plus", 1, TeamDepartmentType.TDT_TIRES, new int[] { 7, 5, 2, 0 }, 53, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(138), "Performance H-40 Compound Set Plus", 1, TeamDepartmentType.TDT_TIRES, new int[] { 9, 7, 3, 0 }, 35, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(140), "High Precision NRM-2000 Compound Set", 1, TeamDepartmentType.TDT_TIRES, new int[] { 10, 8, 4, 1 }, 53, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(141), "Standard D-200 Compound Set", 2, TeamDepartmentType.TDT_TIRES, new int[] { 12, 10, 6, 1 }, 32, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(144), "Durability RD-200 Compound Set", 2, TeamDepartmentType.TDT_TIRES, new int[] { 13, 11, 7, 1 }, 49, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(145), "Performance H-200 Compound Set", 2, TeamDepartmentType.TDT_TIRES, new int[] { 14, 12, 8, 2 }, 32, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(148), "Durablity RD-400 Compound Set Plus", 2, TeamDepartmentType.TDT_TIRES, new int[] { 17, 15, 11, 2 }, 56, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(152), "Performance H-400 Compound Set Plus", 2, TeamDepartmentType.TDT_TIRES, new int[] { 19, 17, 13, 3 }, 37, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(154), "High Precision NRM-4000 Compound Set", 2, TeamDepartmentType.TDT_TIRES, new int[] { 20, 18, 14, 3 }, 56, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(155), "Standard D-2000 Compound Set", 3, TeamDepartmentType.TDT_TIRES, new int[] { 22, 20, 16, 4 }, 34, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(158), "Durability RD-2000 Compound Set", 3, TeamDepartmentType.TDT_TIRES, new int[] { 23, 21, 17, 4 }, 52, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(159), "Performance H-2000 Compound Set", 3, TeamDepartmentType.TDT_TIRES, new int[] { 24, 22, 18, 4 }, 34, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(162), "Durability RD-4000 Compound Set Plus", 3, TeamDepartmentType.TDT_TIRES, new int[] { 27, 25, 21, 5 }, 60, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(166), "Performance H-4000 Compound Set Plus", 3, TeamDepartmentType.TDT_TIRES, new int[] { 29, 27, 23, 5 }, 39, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(168), "High Precision NRM-8000 Compound Set", 3, TeamDepartmentType.TDT_TIRES, new int[] { 30, 28, 24, 6 }, 60, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(169), "Standard Wings Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 2, 1, 1, 0 }, 40, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(172), "Durable Wings Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 3, 2, 1, 0 }, 61, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(173), "Performance Wings Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 4, 3, 1, 0 }, 40, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(176), "Durability Wings Plus Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 7, 5, 2, 0 }, 70, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(180), "Performance Wings Plus Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 9, 7, 3, 0 }, 46, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(182), "High Precision - Combo Wings Kit", 1, TeamDepartmentType.TDT_WINGS, new int[] { 10, 8, 4, 1 }, 70, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(183), "Standard Wings", 2, TeamDepartmentType.TDT_WINGS, new int[] { 12, 10, 6, 1 }, 42, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(186), "Durable Wings", 2, TeamDepartmentType.TDT_WINGS, new int[] { 13, 11, 7, 1 }, 63, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(187), "Preformance Wings", 2, TeamDepartmentType.TDT_WINGS, new int[] { 14, 12, 8, 2 }, 42, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(190), "Durable Wings Plus", 2, TeamDepartmentType.TDT_WINGS, new int[] { 17, 15, 11, 2 }, 72, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(194), "Performance Wings Plus", 2, TeamDepartmentType.TDT_WINGS, new int[] { 19, 17, 13, 3 }, 48, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(196), "High Precision - Combo Wings", 2, TeamDepartmentType.TDT_WINGS, new int[] { 20, 18, 14, 3 }, 72, 5, 1, CarPartBrand.PREMIUM),

            new CarPartInfo(new CarPartId(197), "Light Standard Wings", 3, TeamDepartmentType.TDT_WINGS, new int[] { 22, 20, 16, 4 }, 44, 1, 5, CarPartBrand.BUDGET),
            new CarPartInfo(new CarPartId(200), "Light Durable Wings", 3, TeamDepartmentType.TDT_WINGS, new int[] { 23, 21, 17, 4 }, 68, 4, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(201), "Light Performance Wings", 3, TeamDepartmentType.TDT_WINGS, new int[] { 24, 22, 18, 4 }, 44, 1, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(204), "Light Durable Wings Plus", 3, TeamDepartmentType.TDT_WINGS, new int[] { 27, 25, 21, 5 }, 78, 5, 2, CarPartBrand.DURABILITY),
            new CarPartInfo(new CarPartId(208), "Light Performance Wings Plus", 3, TeamDepartmentType.TDT_WINGS, new int[] { 29, 27, 23, 5 }, 51, 2, 4, CarPartBrand.PERFORMANCE),
            new CarPartInfo(new CarPartId(210), "High Precision - Light Combo Wings", 3, TeamDepartmentType.TDT_WINGS, new int[] { 30, 28, 24, 6 }, 78, 5, 1, CarPartBrand.PREMIUM),
        };

        /// <summary>
        /// The chassis types a cup team can own. All six values also appear in the rank-5 cup
        /// starting config.
        /// </summary>
        static private TeamChassisType[] m_cup_chassis_types = new TeamChassisType[]{
            TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE
        };

        /// <summary>
        /// The first node is all zeros and the second carries the only real upgrade cost for this
        /// league. The xfinity and truck tables use the same shape with smaller numbers.
        /// </summary>
        static private FacilityUpgradeNode[] m_cup_facility_upgrades = new FacilityUpgradeNode[]
        {
            new FacilityUpgradeNode(0, 0, 0), new FacilityUpgradeNode(50000, 120, 1)
        };

        /// <summary>
        /// A single department upgrade node, identical in all three leagues.
        /// </summary>
        static private DepartmentUpgradeNode[] m_cup_department_upgrades = new DepartmentUpgradeNode[]
        {
            new DepartmentUpgradeNode(0, 100)
        };

        /// <summary>
        /// The rows are matched to catalog rows by department. The catalog rank (1 to 3) indexes
        /// pricesPerTick, so slot 0 (value 1) is read only for a rank-0 part, and the catalog has
        /// none. For example, a rank-3 cup engine part is multiplied by 5845. This table is the
        /// only per-league input to part prices.
        /// </summary>
        static private CarPartPricingNode[] m_cup_pricing_nodes = new CarPartPricingNode[]
        {
            new CarPartPricingNode(TeamDepartmentType.TDT_ENGINE, new int[]{1, 2380, 4225, 5845}),
            new CarPartPricingNode(TeamDepartmentType.TDT_CHASSIS, new int[]{1, 1325, 2345, 3250}),
            new CarPartPricingNode(TeamDepartmentType.TDT_SUSPENSION, new int[]{1, 1060, 1880, 2600}),
            new CarPartPricingNode(TeamDepartmentType.TDT_TIRES, new int[]{1, 1060, 1880, 2600}),
            new CarPartPricingNode(TeamDepartmentType.TDT_WINGS, new int[]{1, 800, 1410, 1950}),
        };

        /// <summary>
        /// An ascending ladder of training nodes. get_max_skill_for_employees reads the skillLevel
        /// of the last entry, so the highest level must stay at the end.
        /// </summary>
        static private EmployeeTrainingNode[] m_cup_employee_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 0),
            new EmployeeTrainingNode(1450, 1),
            new EmployeeTrainingNode(2425, 2),
            new EmployeeTrainingNode(4075, 3),
            new EmployeeTrainingNode(6825, 4),
            new EmployeeTrainingNode(11450, 5),
            new EmployeeTrainingNode(19200, 6),
            new EmployeeTrainingNode(32175, 7),
            new EmployeeTrainingNode(53925, 8),
            new EmployeeTrainingNode(90400, 9),
            new EmployeeTrainingNode(151550, 10),
            new EmployeeTrainingNode(254050, 11),
            new EmployeeTrainingNode(425875, 12),
        };

        /// <summary>
        /// Each non-zero cost is double the one before it (48750, 97500 … 780000), while the second
        /// value climbs from 75 to 100 in steps of 5.
        /// </summary>
        static private EmployeeTrainingNode[] m_cup_pit_crew_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 75),
            new EmployeeTrainingNode(48750, 80),
            new EmployeeTrainingNode(97500, 85),
            new EmployeeTrainingNode(195000, 90),
            new EmployeeTrainingNode(390000, 95),
            new EmployeeTrainingNode(780000, 100),
        };

        /// <summary>
        /// Starting setups for cup teams of rank 3, 4 and 5. The parts are picked by catalog
        /// position: rank 3 uses indices 0 to 7, rank 4 uses 8 to 17, and rank 5 uses 18 to 29.
        /// This initializer reads m_car_part_infos, so that array must be declared above it,
        /// because static initializers run in textual order. Otherwise the array would be null here
        /// and type initialization would throw.
        /// </summary>
        static private RankedBundle<TeamFacilityConfig> m_cup_team_facility_config = new RankedBundle<TeamFacilityConfig>(
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_ROAD_COURSE, TeamChassisType.TCT_SUPER_SPEEDWAY },
                new CarPart[] { new CarPart(m_car_part_infos[0].id), new CarPart(m_car_part_infos[2].id), new CarPart(m_car_part_infos[3].id), new CarPart(m_car_part_infos[5].id), new CarPart(m_car_part_infos[1].id), new CarPart(m_car_part_infos[4].id), new CarPart(m_car_part_infos[6].id), new CarPart(m_car_part_infos[7].id) },
                81, 81, 81, 81, 81, 4, 0, 0, 0, 0, 0, 0, 0, LeagueType.CUP),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_ROAD_COURSE, TeamChassisType.TCT_SUPER_SPEEDWAY },
                new CarPart[] { new CarPart(m_car_part_infos[8].id), new CarPart(m_car_part_infos[11].id), new CarPart(m_car_part_infos[13].id), new CarPart(m_car_part_infos[15].id), new CarPart(m_car_part_infos[14].id), new CarPart(m_car_part_infos[9].id), new CarPart(m_car_part_infos[16].id), new CarPart(m_car_part_infos[12].id), new CarPart(m_car_part_infos[17].id), new CarPart(m_car_part_infos[10].id) },
                89, 89, 89, 89, 89, 5, 0, 0, 0, 0, 0, 2, 2, LeagueType.CUP),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[26].id), new CarPart(m_car_part_infos[23].id), new CarPart(m_car_part_infos[21].id), new CarPart(m_car_part_infos[22].id), new CarPart(m_car_part_infos[24].id), new CarPart(m_car_part_infos[20].id), new CarPart(m_car_part_infos[25].id), new CarPart(m_car_part_infos[27].id), new CarPart(m_car_part_infos[28].id), new CarPart(m_car_part_infos[18].id), new CarPart(m_car_part_infos[29].id), new CarPart(m_car_part_infos[19].id) },
                98, 98, 98, 98, 98, 6, 0, 0, 0, 0, 0, 4, 4, LeagueType.CUP)
        );

        /// <summary>
        /// Holds the same six values as the cup list, but as a separate array object.
        /// </summary>
        static private TeamChassisType[] m_xfinity_chassis_types = new TeamChassisType[]{
            TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE
        };

        /// <summary>
        /// The upgrade cost is 20000 here, against 50000 for cup and 3000 for truck.
        /// </summary>
        static private FacilityUpgradeNode[] m_xfinity_facility_upgrades = new FacilityUpgradeNode[]
        {
            new FacilityUpgradeNode(0, 0, 0), new FacilityUpgradeNode(20000, 90, 1)
        };

        static private DepartmentUpgradeNode[] m_xfinity_department_upgrades = new DepartmentUpgradeNode[]
        {
            new DepartmentUpgradeNode(0, 100)
        };

        /// <summary>
        /// These are read exactly like the cup pricing rows. For example, a rank-2 xfinity tire
        /// part multiplies its base score by 325.
        /// </summary>
        static private CarPartPricingNode[] m_xfinity_pricing_nodes = new CarPartPricingNode[]
        {
            new CarPartPricingNode(TeamDepartmentType.TDT_ENGINE, new int[]{1, 810, 1455, 2085}),
            new CarPartPricingNode(TeamDepartmentType.TDT_CHASSIS, new int[]{1, 450, 810, 1155}),
            new CarPartPricingNode(TeamDepartmentType.TDT_SUSPENSION, new int[]{1, 360, 650, 925}),
            new CarPartPricingNode(TeamDepartmentType.TDT_TIRES, new int[]{1, 180, 325, 460}),
            new CarPartPricingNode(TeamDepartmentType.TDT_WINGS, new int[]{1, 171, 303, 598})
        };

        /// <summary>
        /// Follows the same ladder shape as the cup training table at lower costs. The last entry
        /// again sets the league's maximum skill level.
        /// </summary>
        static private EmployeeTrainingNode[] m_xfinity_employee_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 0),
            new EmployeeTrainingNode(500, 1),
            new EmployeeTrainingNode(850, 2),
            new EmployeeTrainingNode(1400, 3),
            new EmployeeTrainingNode(2375, 4),
            new EmployeeTrainingNode(4000, 5),
            new EmployeeTrainingNode(6675, 6),
            new EmployeeTrainingNode(11200, 7),
            new EmployeeTrainingNode(18775, 8),
            new EmployeeTrainingNode(31500, 9),
            new EmployeeTrainingNode(52900, 10),
            new EmployeeTrainingNode(88800, 11),
            new EmployeeTrainingNode(149050, 12),
        };

        /// <summary>
        /// The doubling cost pattern of the cup pit-crew table, starting from 15000.
        /// </summary>
        static private EmployeeTrainingNode[] m_xfinity_pit_crew_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 75),
            new EmployeeTrainingNode(15000, 80),
            new EmployeeTrainingNode(30000, 85),
            new EmployeeTrainingNode(60000, 90),
            new EmployeeTrainingNode(120000, 95),
            new EmployeeTrainingNode(240000, 100),
        };

        /// <summary>
        /// Xfinity starting setups draw from different catalog positions than cup. Rank 3 uses 20
        /// to 27, rank 4 uses 10 to 17 plus 28 and 29, and rank 5 uses 0 to 9 plus 18 and 19. Each
        /// config still lists 8, 10 or 12 distinct parts.
        /// </summary>
        static private RankedBundle<TeamFacilityConfig> m_xfinity_team_facility_config = new RankedBundle<TeamFacilityConfig>(
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[20].id), new CarPart(m_car_part_infos[24].id), new CarPart(m_car_part_infos[23].id), new CarPart(m_car_part_infos[22].id), new CarPart(m_car_part_infos[25].id), new CarPart(m_car_part_infos[21].id), new CarPart(m_car_part_infos[26].id), new CarPart(m_car_part_infos[27].id) },
                81, 81, 81, 81, 81, 4, 0, 0, 0, 0, 0, 0, 0, LeagueType.XFINITY),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[13].id), new CarPart(m_car_part_infos[10].id), new CarPart(m_car_part_infos[29].id), new CarPart(m_car_part_infos[12].id), new CarPart(m_car_part_infos[11].id), new CarPart(m_car_part_infos[17].id), new CarPart(m_car_part_infos[16].id), new CarPart(m_car_part_infos[14].id), new CarPart(m_car_part_infos[28].id), new CarPart(m_car_part_infos[15].id) },
                89, 89, 89, 89, 89, 5, 0, 0, 0, 0, 0, 2, 2, LeagueType.XFINITY),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[18].id), new CarPart(m_car_part_infos[0].id), new CarPart(m_car_part_infos[1].id), new CarPart(m_car_part_infos[19].id), new CarPart(m_car_part_infos[6].id), new CarPart(m_car_part_infos[5].id), new CarPart(m_car_part_infos[8].id), new CarPart(m_car_part_infos[2].id), new CarPart(m_car_part_infos[4].id), new CarPart(m_car_part_infos[3].id), new CarPart(m_car_part_infos[7].id), new CarPart(m_car_part_infos[9].id) },
                98, 98, 98, 98, 98, 6, 0, 0, 0, 0, 0, 4, 4, LeagueType.XFINITY)
        );

        /// <summary>
        /// This is the third identical copy of the six-type chassis list, one per league.
        /// </summary>
        static private TeamChassisType[] m_truck_chassis_types = new TeamChassisType[]{
            TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE
        };

        /// <summary>
        /// Truck facility upgrade: the cheapest of the three leagues at 3000.
        /// </summary>
        static private FacilityUpgradeNode[] m_truck_facility_upgrades = new FacilityUpgradeNode[]
       {
            new FacilityUpgradeNode(0, 0, 0), new FacilityUpgradeNode(3000, 60, 1)
       };

        /// <summary>
        /// The department upgrade table is the same for every league.
        /// </summary>
        static private DepartmentUpgradeNode[] m_truck_department_upgrades = new DepartmentUpgradeNode[]
        {
            new DepartmentUpgradeNode(0, 100)
        };

        /// <summary>
        /// These are the smallest multipliers of the three leagues. For example, a rank-1 truck
        /// engine part multiplies its base score by 300, against 2380 for cup.
        /// </summary>
        static private CarPartPricingNode[] m_truck_pricing_nodes = new CarPartPricingNode[]
        {
            new CarPartPricingNode(TeamDepartmentType.TDT_ENGINE, new int[]{1, 300, 530, 730}),
            new CarPartPricingNode(TeamDepartmentType.TDT_CHASSIS, new int[]{1, 170, 300, 405}),
            new CarPartPricingNode(TeamDepartmentType.TDT_SUSPENSION, new int[]{1, 135, 235, 325}),
            new CarPartPricingNode(TeamDepartmentType.TDT_TIRES, new int[]{1, 70, 120, 160}),
            new CarPartPricingNode(TeamDepartmentType.TDT_WINGS, new int[]{1, 63, 95, 188})
        };

        /// <summary>
        /// Same ladder shape at truck costs, from 150 up to 41600.
        /// </summary>
        static private EmployeeTrainingNode[] m_truck_employee_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 0),
            new EmployeeTrainingNode(150, 1),
            new EmployeeTrainingNode(250, 2),
            new EmployeeTrainingNode(400, 3),
            new EmployeeTrainingNode(700, 4),
            new EmployeeTrainingNode(1150, 5),
            new EmployeeTrainingNode(1950, 6),
            new EmployeeTrainingNode(3225, 7),
            new EmployeeTrainingNode(5375, 8),
            new EmployeeTrainingNode(8975, 9),
            new EmployeeTrainingNode(14950, 10),
            new EmployeeTrainingNode(24950, 11),
            new EmployeeTrainingNode(41600, 12),
        };

        /// <summary>
        /// Again each non-zero cost doubles the previous one, from 1125 to 18000.
        /// </summary>
        static private EmployeeTrainingNode[] m_truck_pit_crew_training_table = new EmployeeTrainingNode[]
        {
            new EmployeeTrainingNode(0, 75),
            new EmployeeTrainingNode(1125, 80),
            new EmployeeTrainingNode(2250, 85),
            new EmployeeTrainingNode(4500, 90),
            new EmployeeTrainingNode(9000, 95),
            new EmployeeTrainingNode(18000, 100),
        };

        /// <summary>
        /// Truck starting setups: rank 3 uses catalog positions 30 to 33 plus 0 to 3, rank 4 uses 4
        /// to 13, and rank 5 uses 14 to 25. Across all nine configs, only positions 0 to 33 are
        /// referenced, which are the engine and chassis rows.
        /// </summary>
        static private RankedBundle<TeamFacilityConfig> m_truck_team_facility_config = new RankedBundle<TeamFacilityConfig>(
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[30].id), new CarPart(m_car_part_infos[33].id), new CarPart(m_car_part_infos[32].id), new CarPart(m_car_part_infos[1].id), new CarPart(m_car_part_infos[0].id), new CarPart(m_car_part_infos[31].id), new CarPart(m_car_part_infos[2].id), new CarPart(m_car_part_infos[3].id) },
                81, 81, 81, 81, 81, 4, 0, 0, 0, 0, 0, 0, 0, LeagueType.TRUCK),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[4].id), new CarPart(m_car_part_infos[9].id), new CarPart(m_car_part_infos[8].id), new CarPart(m_car_part_infos[10].id), new CarPart(m_car_part_infos[7].id), new CarPart(m_car_part_infos[12].id), new CarPart(m_car_part_infos[11].id), new CarPart(m_car_part_infos[6].id), new CarPart(m_car_part_infos[5].id), new CarPart(m_car_part_infos[13].id) },
                89, 89, 89, 89, 89, 5, 0, 0, 0, 0, 0, 2, 2, LeagueType.TRUCK),
            new TeamFacilityConfig(new TeamChassisType[] { TeamChassisType.TCT_SPEEDWAY, TeamChassisType.TCT_SHORT_TRACK, TeamChassisType.TCT_SPEEDWAY_2, TeamChassisType.TCT_SHORT_TRACK_2, TeamChassisType.TCT_SUPER_SPEEDWAY, TeamChassisType.TCT_ROAD_COURSE },
                new CarPart[] { new CarPart(m_car_part_infos[14].id), new CarPart(m_car_part_infos[18].id), new CarPart(m_car_part_infos[23].id), new CarPart(m_car_part_infos[19].id), new CarPart(m_car_part_infos[24].id), new CarPart(m_car_part_infos[15].id), new CarPart(m_car_part_infos[20].id), new CarPart(m_car_part_infos[16].id), new CarPart(m_car_part_infos[21].id), new CarPart(m_car_part_infos[17].id), new CarPart(m_car_part_infos[22].id), new CarPart(m_car_part_infos[25].id) },
                98, 98, 98, 98, 98, 6, 0, 0, 0, 0, 0, 4, 4, LeagueType.TRUCK)
        );

        /// <summary>
        /// A fixed set of four names, returned as this same array by GetCustomTeamNameList.
        /// </summary>
        static private string[] m_custom_team_name_list = new string[]
        {
            "Small Town Racing",
            "Midtown Motorsports",
            "Unicorn Racing Ventures",
            "Team Brick House"
        };

        /// <summary>
        /// These stay null until the constructor runs, so GetStaticDataByLeague and
        /// GetFacilityConfigForTeam throw NullReferenceException if called first.
        /// </summary>
        static private GameState.LeagueBundle<RankedBundle<TeamFacilityConfig>> m_team_facility_configs;
        static private GameState.LeagueBundle<StaticTeamFacilityData> m_league_static_data;
        /// <summary>
        /// Whatever the constructor received, stored without checks and handed back by
        /// GetCustomTeamLogoList.
        /// </summary>
        static private ICustomTeamLogoList m_custom_team_logo_list;

        public TeamDataLibrary(ICustomTeamLogoList custom_team_logo_list)
        {
            // The library built here is the one Instance gives (and Destroy drops).
            s_instance = this;

            // The bundle is rebuilt on every construction, so all leagues get freshly priced pools
            // rather than sharing earlier ones.
            m_league_static_data = new GameState.LeagueBundle<StaticTeamFacilityData>();

            // Each league gets its own purchasable-parts result from a separate call, starting
            // from an empty owned-part list.
            CarPart[] parts_list = TeamFacility.GeneratePurchasableParts(new CarPart[0]);
            // Prices all 90 catalog rows with cup multipliers. The result runs parallel to
            // m_car_part_infos and is handed to the cup static data.
            CarPartSeriesInfo[] part_series_pool = generate_car_part_series_info_pool(LeagueType.CUP, m_car_part_infos);
            m_league_static_data.cup = new StaticTeamFacilityData(CUP_TEAM_PRICE, m_cup_chassis_types, m_cup_facility_upgrades, m_cup_department_upgrades, part_series_pool, m_cup_employee_training_table, m_cup_pit_crew_training_table, parts_list);
            parts_list = TeamFacility.GeneratePurchasableParts(new CarPart[0]);
            part_series_pool = generate_car_part_series_info_pool(LeagueType.XFINITY, m_car_part_infos);
            m_league_static_data.xfinity = new StaticTeamFacilityData(XFINITY_TEAM_PRICE, m_xfinity_chassis_types, m_xfinity_facility_upgrades, m_xfinity_department_upgrades, part_series_pool, m_xfinity_employee_training_table, m_xfinity_pit_crew_training_table, parts_list);
            parts_list = TeamFacility.GeneratePurchasableParts(new CarPart[0]);
            part_series_pool = generate_car_part_series_info_pool(LeagueType.TRUCK, m_car_part_infos);
            m_league_static_data.truck = new StaticTeamFacilityData(TRUCK_TEAM_PRICE, m_truck_chassis_types, m_truck_facility_upgrades, m_truck_department_upgrades, part_series_pool, m_truck_employee_training_table, m_truck_pit_crew_training_table, parts_list);

            // Wraps the three ranked bundles in a league bundle, so a lookup is league first and
            // then rank.
            m_team_facility_configs = new GameState.LeagueBundle<RankedBundle<TeamFacilityConfig>>();
            m_team_facility_configs.cup = m_cup_team_facility_config;
            m_team_facility_configs.xfinity = m_xfinity_team_facility_config;
            m_team_facility_configs.truck = m_truck_team_facility_config;

            // The logo list is the only constructor input; everything else comes from the static
            // tables.
            m_custom_team_logo_list = custom_team_logo_list;
        }

        /// <summary>
        /// Gives the highest employee skill level reachable in a league. It reads the final row of
        /// that league's training table, so the tables must stay sorted ascending.
        /// </summary>
        private int get_max_skill_for_employees(LeagueType league)
        {
            switch (league)
            {
                case LeagueType.CUP:
                    return m_cup_employee_training_table[m_cup_employee_training_table.Length - 1].skillLevel;
                case LeagueType.XFINITY:
                    return m_xfinity_employee_training_table[m_xfinity_employee_training_table.Length - 1].skillLevel;
                case LeagueType.TRUCK:
                    return m_truck_employee_training_table[m_truck_employee_training_table.Length - 1].skillLevel;
            };

            // Any league other than the three listed yields a skill cap of 0.
            return 0;
        }

        /// <summary>
        /// Turns each catalog row into a league-priced CarPartSeriesInfo. It first computes a base
        /// score from the part's first performance value, durability, repair rate and rank. It then
        /// multiplies that score by the league's price for the part's department and rank. Finally
        /// it applies a brand adjustment: premium parts cost 1.5 times as much, and budget parts
        /// cost 0.8 times as much, with integer rounding down.
        /// </summary>
        private CarPartSeriesInfo[] generate_car_part_series_info_pool(LeagueType series, CarPartInfo[] carPartInfos)
        {
            // Same length and order as the catalog, so list[i] always describes carPartInfos[i].
            CarPartSeriesInfo[] list = new CarPartSeriesInfo[carPartInfos.Length];
            // These starting values are overwritten for every row whose department has a pricing
            // node.
            int pricing_ranking = 1;
            int part_value = 1;

            CarPartPricingNode[] pricing_tree;
            switch (series)
            {
                case LeagueType.CUP:
                    pricing_tree = m_cup_pricing_nodes;
                    break;
                case LeagueType.XFINITY:
                    pricing_tree = m_xfinity_pricing_nodes;
                    break;
                case LeagueType.TRUCK:
                    pricing_tree = m_truck_pricing_nodes;
                    break;
                // An unlisted league is priced with the truck table.
                default:
                    pricing_tree = m_truck_pricing_nodes;
                    break;
            }

            // The scan is linear, 90 rows times at most five pricing nodes.
            for (int i = 0; i < carPartInfos.Length; i++)
            {
                for (int j = 0; j < pricing_tree.Length; j++)
                {
                    // If no node matched a row's department, list[i] would stay null. Every shown
                    // pricing table covers all five departments.
                    if(pricing_tree[j].departmentType == carPartInfos[i].partType)
                    {
                        // Indexed by the catalog rank (1 to 3) into the four-slot array, so slot 0
                        // is not used by the shown rows.
                        pricing_ranking = pricing_tree[j].pricesPerTick[carPartInfos[i].rank];
                        // The multiplication binds only to the durability term. Example:
                        // performanceValues[0] 12, durability 4, repairRate 3 and rank 2 give 12 +
                        // (4 + 3) * 2 = 26, plus 20 * (2 - 1) = 46. The highest inputs in the
                        // table stay near 90 before multiplying, so the int product remains far
                        // from overflow.
                        part_value = (((carPartInfos[i].performanceValues[0] + (carPartInfos[i].durability + (6 - carPartInfos[i].repairRate)) * 2)) + (DIRT_TEAM_PRICE * (carPartInfos[i].rank -1)));
                        // Continuing the example with the cup engine rank-2 price 4225: 46 * 4225
                        // = 194350.
                        part_value = part_value * pricing_ranking;

                        if(carPartInfos[i].brand == CarPartBrand.PREMIUM)
                        {
                            // Premium parts add half again, with integer division. 194350 becomes
                            // 194350 + 97175 = 291525.
                            part_value = part_value + (part_value / 2);
                        } else if(carPartInfos[i].brand == CarPartBrand.BUDGET)
                        {
                            // Multiplying before dividing keeps precision. 194350 * 8 / 10 =
                            // 155480. Durability and performance brands keep the unadjusted value.
                            part_value = part_value * 8 / 10;
                        }

                        list[i] = new CarPartSeriesInfo(carPartInfos[i], part_value, 0);

                        // The first matching pricing node wins, so a second node for the same
                        // department would be ignored.
                        break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the static data built by the constructor for one league.
        /// </summary>
        public static StaticTeamFacilityData GetStaticDataByLeague(LeagueType league)
        {
            return m_league_static_data.GetByLeague(league);
        }

        /// <summary>
        /// Picks the league bundle from team.league and then the config from team.ranking. A
        /// ranking of 2, for example, falls back to the rank-3 config. The returned config is the
        /// shared static object, not a per-team copy.
        /// </summary>
        public static TeamFacilityConfig GetFacilityConfigForTeam(GameState.ITeamDisplay team)
        {
            return m_team_facility_configs.GetByLeague(team.league).GetByRank(team.ranking);
        }

        /// <summary>
        /// Returns the catalog array itself, so any change a caller makes to its slots changes the
        /// table for every other caller.
        /// </summary>
        public static CarPartInfo[] GetCarPartInfos()
        {
            return m_car_part_infos;
        }


        /// <summary>
        /// Returns the catalog rows whose ids are not in excluded_car_parts, keeping catalog order.
        /// The result size is the catalog length minus the excluded count. This means each excluded
        /// part must match exactly one catalog row, with no duplicates and no ids outside the
        /// catalog. Otherwise more rows are kept than the array holds and the write throws
        /// IndexOutOfRangeException. A null element in the list throws when its id is read.
        /// </summary>
        public static CarPartInfo[] GetFilteredCarPartInfos(CarPart[] excluded_car_parts)
        {
            // Example: excluding 3 catalog parts from 90 rows gives an 87-slot result.
            CarPartInfo[] part_infos = new CarPartInfo[m_car_part_infos.Length - excluded_car_parts.Length];
            int fail_count = 0;

            for (int i = 0; i < m_car_part_infos.Length; i++)
            {
                // Array.Find returns null when no element matches. The lambda reads i inside the
                // same iteration, because Find runs synchronously.
                CarPart outPart = Array.Find<CarPart>(excluded_car_parts, (CarPart e) => { return e.id == m_car_part_infos[i].id; });

                if (outPart == null)
                {
                    // Subtracting the number of rows skipped so far closes the gaps. If row 5 was
                    // skipped, row 6 lands in slot 5.
                    part_infos[i - fail_count] = m_car_part_infos[i];
                }
                else
                {
                    // Counts the skipped rows, which is the shift applied to every later kept row.
                    fail_count++;
                }

            }

            return part_infos;
        }

        /// <summary>
        /// Returns the logo list given to the constructor, or null if none has been built yet.
        /// </summary>
        public static ICustomTeamLogoList GetCustomTeamLogoList()
        {
            return m_custom_team_logo_list;
        }

        /// <summary>
        /// Returns the shared name array, so changes to its slots are seen by all callers.
        /// </summary>
        public static string[] GetCustomTeamNameList()
        {
            return m_custom_team_name_list;
        }

        /// <summary>
        /// Maps each of the four handled brands to its display constant.
        /// </summary>
        public static string GetBrandName(CarPartBrand brand)
        {
            switch(brand)
            {
                case CarPartBrand.BUDGET:
                    return BUDGET_BRAND_NAME;
                case CarPartBrand.DURABILITY:
                    return DURABILITY_BRAND_NAME;
                case CarPartBrand.PERFORMANCE:
                    return PERFORMANCE_BRAND_NAME;
                case CarPartBrand.PREMIUM:
                    return PREMIUM_BRAND_NAME;
                // Any brand value not listed gets string.Empty rather than an exception.
                default:
                    return string.Empty;
            };
        }

        /// <summary>
        /// Reads the brand sprite from MachStyleSupplier at call time, so the result follows
        /// whatever that supplier currently holds.
        /// </summary>
        public static Sprite GetBrandLogo(CarPartBrand brand)
        {
            switch (brand)
            {
                case CarPartBrand.BUDGET:
                    return MachStyleSupplier.carBudgetBrandSprite;
                case CarPartBrand.DURABILITY:
                    return MachStyleSupplier.carDurabilityBrandSprite;
                case CarPartBrand.PERFORMANCE:
                    return MachStyleSupplier.carPerformanceBrandSprite;
                case CarPartBrand.PREMIUM:
                    return MachStyleSupplier.carPremiumBrandSprite;
                // Any brand value not listed gets a null sprite, which callers must handle.
                default:
                    return null;
            };
        }
    }

}
