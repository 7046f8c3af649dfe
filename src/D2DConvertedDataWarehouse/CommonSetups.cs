/*
 * Provides two kinds of preset data: static factories that each fill a new GarageSetup with
 * hard-coded suspension, tire, aero, gearing and weight values, and SkillTable, which stores a
 * skill band as a top value plus a width. The setup factories share no state, and every call
 * builds a new object. The float argument only reaches rear_end_ratio, except in the AI
 * road-course preset, which ignores it. Every SkillTable comes from a static factory, and each
 * factory ends in MakeMinMax to turn a min/max pair into speed_factor and skill_range. The
 * chaining setters can then change the optional fields, and AdjustSkillFactor rescales the band
 * afterwards.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Several fields hold the same value in every preset here: swaybars, toe, ride heights,
    /// spoiler_z, front stagger, preload, camber, wheel_lock, brake_bias, all seven gearbox
    /// entries, left_weight and trackbar_l. The presets differ in spoilers, rear stagger, springs,
    /// bump and rebound, tire pressures, offset_x, wedge and nose_weight. The AI preset also
    /// differs in trim and trackbar_r.
    /// </summary>
    public static class CommonSetups
    {
        /// <summary>
        /// Baseline preset: both spoilers at 0.5, left-side springs 0.5000001 and right-side
        /// 0.7000002. On the left wheels bump is below rebound, and on the right wheels the same
        /// two values are swapped. Tire pressures run 10, 12, 4, 9 for lf, rf, lr, rr, and only
        /// wheel_rr has a nonzero offset_x.
        /// </summary>
        public static GarageSetup GetCommonDefault(float final_drive)
        {
            // Each call creates its own object, so a caller may edit the result without affecting
            // any later preset it asks for.
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0.5f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0.5f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.5000001f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.4444444f;
            ret.wheel_lf.rebound = 0.5555556f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 10f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.7000002f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.5555556f;
            ret.wheel_rf.rebound = 0.4444444f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.5000001f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.4444444f;
            ret.wheel_lr.rebound = 0.5555556f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 4f;
            ret.wheel_lr.offset_x = 0f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.5555556f;
            ret.wheel_rr.rebound = 0.4444444f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 0.5f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            // final_drive is copied unchanged, with no range check; the same holds in every preset
            // except GetAI_RoadCourse.
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.49f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.39f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Differs from GetCommonDefault only in these fields: spoilers drop to 0, rear stagger
        /// becomes 0.1, and wheel_lr spring rises to 0.7000002. offset_x becomes 0.5 on wheel_lr
        /// and 1 on wheel_rr, wedge is 0.48 and nose_weight 0.385. Pressures and damping match the
        /// default.
        /// </summary>
        public static GarageSetup GetCommonAdvanced(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0f;
            ret.rear.spoiler_z = 0f;
            // Rear stagger is nonzero only here and in GetCommonAdvancedPlus.
            ret.rear.stagger = 0.1f;
            ret.wheel_lf.spring = 0.5000001f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.4444444f;
            ret.wheel_lf.rebound = 0.5555556f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 10f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.7000002f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.5555556f;
            ret.wheel_rf.rebound = 0.4444444f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.7000002f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.4444444f;
            ret.wheel_lr.rebound = 0.5555556f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 4f;
            ret.wheel_lr.offset_x = 0.5f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.5555556f;
            ret.wheel_rr.rebound = 0.4444444f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 1f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.48f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.385f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Same as GetCommonAdvanced except for stiffer damping and a stiffer right rear. Every
        /// bump and rebound value steps up (0.4444444 to 0.6111111, 0.5555556 to 0.7222222) with
        /// the left/right swap kept, and wheel_rr spring becomes 0.9000003.
        /// </summary>
        public static GarageSetup GetCommonAdvancedPlus(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0.1f;
            ret.wheel_lf.spring = 0.5000001f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.6111111f;
            ret.wheel_lf.rebound = 0.7222222f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 10f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.7000002f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.7222222f;
            ret.wheel_rf.rebound = 0.6111111f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.7000002f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.6111111f;
            ret.wheel_lr.rebound = 0.7222222f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 4f;
            ret.wheel_lr.offset_x = 0.5f;
            // The only spring value of 0.9000003 among these presets.
            ret.wheel_rr.spring = 0.9000003f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.7222222f;
            ret.wheel_rr.rebound = 0.6111111f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 1f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.48f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.385f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Keeps the default spoilers and offsets but swaps the front springs (lf 0.7000002, rf
        /// 0.5000001) while the rear springs stay as in the default. Damping rises to 0.5555556 and
        /// 0.6666667 with the same left/right swap. Pressures are 9, 10, 7, 8, with wedge 0.5 and
        /// nose_weight 0.395.
        /// </summary>
        public static GarageSetup GetCommonDefault_HighBanked(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0.5f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0.5f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.7000002f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.5555556f;
            ret.wheel_lf.rebound = 0.6666667f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 9f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.6666667f;
            ret.wheel_rf.rebound = 0.5555556f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 10f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.5000001f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.5555556f;
            ret.wheel_lr.rebound = 0.6666667f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 7f;
            ret.wheel_lr.offset_x = 0f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.6666667f;
            ret.wheel_rr.rebound = 0.5555556f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 8f;
            ret.wheel_rr.offset_x = 0.5f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.5f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.395f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Uses the same springs as GetCommonDefault_HighBanked, but with spoilers at 0 and damping
        /// one step higher (0.6666667 and 0.7777778). Pressures are 9, 10, 9, 10, offset_x is 0.5
        /// on wheel_lr and 1 on wheel_rr, wedge is 0.485 and nose_weight 0.39. Unlike
        /// GetCommonAdvanced, rear stagger stays 0.
        /// </summary>
        public static GarageSetup GetCommonAdvanced_HighBanked(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0f;
            ret.rear.spoiler_z = 0f;
            // Rear stagger is 0 here even though the other non-banked advanced presets set it to
            // 0.1.
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.7000002f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.6666667f;
            ret.wheel_lf.rebound = 0.7777778f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 9f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.7777778f;
            ret.wheel_rf.rebound = 0.6666667f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 10f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.5000001f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.6666667f;
            ret.wheel_lr.rebound = 0.7777778f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 9f;
            ret.wheel_lr.offset_x = 0.5f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.7777778f;
            ret.wheel_rr.rebound = 0.6666667f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 10f;
            ret.wheel_rr.offset_x = 1f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.485f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.39f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Identical to GetCommonDefault_HighBanked field for field except that wheel_rr spring is
        /// 0.5000001 instead of 0.7000002, which gives the same spring on the rf, lr and rr wheels.
        /// </summary>
        public static GarageSetup GetCommonDefault_BankedStable(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0.5f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0.5f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.7000002f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.5555556f;
            ret.wheel_lf.rebound = 0.6666667f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 9f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.6666667f;
            ret.wheel_rf.rebound = 0.5555556f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 10f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.5000001f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.5555556f;
            ret.wheel_lr.rebound = 0.6666667f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 7f;
            ret.wheel_lr.offset_x = 0f;
            // This rear-right spring value is the one difference from GetCommonDefault_HighBanked.
            ret.wheel_rr.spring = 0.5000001f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.6666667f;
            ret.wheel_rr.rebound = 0.5555556f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 8f;
            ret.wheel_rr.offset_x = 0.5f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.5f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.395f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Matches GetCommonAdvanced_HighBanked except for two fields: wheel_rr spring is 0.5000001
        /// rather than 0.7000002, and wedge is 0.495 rather than 0.485.
        /// </summary>
        public static GarageSetup GetCommonAdvanced_BankedStable(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.7000002f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.6666667f;
            ret.wheel_lf.rebound = 0.7777778f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 9f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.7777778f;
            ret.wheel_rf.rebound = 0.6666667f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 10f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.5000001f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.6666667f;
            ret.wheel_lr.rebound = 0.7777778f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 9f;
            ret.wheel_lr.offset_x = 0.5f;
            ret.wheel_rr.spring = 0.5000001f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.7777778f;
            ret.wheel_rr.rebound = 0.6666667f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 10f;
            ret.wheel_rr.offset_x = 1f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            // Wedge is the second difference from the high-banked advanced preset, next to the
            // wheel_rr spring above.
            ret.wedge = 0.495f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.39f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }
        
        /// <summary>
        /// Front spoiler is 0 and rear spoiler 0.3333333. Springs are 0.5000001 at the front and
        /// 0.7000002 at the rear on both sides, with the default damping pattern. Pressures are 11,
        /// 12, 7, 9, no wheel has an offset_x, wedge is 0.5 and nose_weight 0.385.
        /// </summary>
        public static GarageSetup GetCommonDefault_RoadCourse(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            // A rear spoiler of 0.3333333 appears only in the two road-course presets.
            ret.rear.spoiler = 0.3333333f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.5000001f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.4444444f;
            ret.wheel_lf.rebound = 0.5555556f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 11f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.5555556f;
            ret.wheel_rf.rebound = 0.4444444f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.7000002f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.4444444f;
            ret.wheel_lr.rebound = 0.5555556f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 7f;
            ret.wheel_lr.offset_x = 0f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.5555556f;
            ret.wheel_rr.rebound = 0.4444444f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 0f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;            
            ret.wedge = 0.5f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.385f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Produces exactly the same values as GetCommonDefault_RoadCourse, field for field, so a
        /// change made to one of the two methods does not carry over to the other.
        /// </summary>
        public static GarageSetup GetCommonAdvanced_RoadCourse(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 0f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 0.3333333f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.5000001f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.4444444f;
            ret.wheel_lf.rebound = 0.5555556f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 11f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.5000001f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.5555556f;
            ret.wheel_rf.rebound = 0.4444444f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.7000002f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.4444444f;
            ret.wheel_lr.rebound = 0.5555556f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 7f;
            ret.wheel_lr.offset_x = 0f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.5555556f;
            ret.wheel_rr.rebound = 0.4444444f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 0f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            ret.rear_end_ratio = final_drive;
            ret.wedge = 0.5f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.385f;
            ret.trim = 0.25f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 2f;
            return ret;
        }

        /// <summary>
        /// Unlike the other presets, the values are symmetric side to side: spoilers at 1, every
        /// spring 0.7000002, every bump and rebound 0.8333333, and pressures 12 at the front and 9
        /// at the rear. No wheel gets an offset_x.
        /// </summary>
        public static GarageSetup GetAI_RoadCourse(float final_drive)
        {
            GarageSetup ret = new GarageSetup();
            ret.front.swaybar = 0f;
            ret.front.toe = 0.475f;
            ret.front.height = 0.03125f;
            ret.front.spoiler = 1f;
            ret.front.spoiler_z = 0f;
            ret.front.stagger = 0f;
            ret.rear.swaybar = 0f;
            ret.rear.toe = 0.475f;
            ret.rear.height = 0.15f;
            ret.rear.spoiler = 1f;
            ret.rear.spoiler_z = 0f;
            ret.rear.stagger = 0f;
            ret.wheel_lf.spring = 0.7000002f;
            ret.wheel_lf.preload = 0f;
            ret.wheel_lf.bump = 0.8333333f;
            ret.wheel_lf.rebound = 0.8333333f;
            ret.wheel_lf.camber = 0.5f;
            ret.wheel_lf.tire_pressure = 12f;
            ret.wheel_lf.offset_x = 0f;
            ret.wheel_rf.spring = 0.7000002f;
            ret.wheel_rf.preload = 0f;
            ret.wheel_rf.bump = 0.8333333f;
            ret.wheel_rf.rebound = 0.8333333f;
            ret.wheel_rf.camber = 0.5f;
            ret.wheel_rf.tire_pressure = 12f;
            ret.wheel_rf.offset_x = 0f;
            ret.wheel_lr.spring = 0.7000002f;
            ret.wheel_lr.preload = 0f;
            ret.wheel_lr.bump = 0.8333333f;
            ret.wheel_lr.rebound = 0.8333333f;
            ret.wheel_lr.camber = 0.5f;
            ret.wheel_lr.tire_pressure = 9f;
            ret.wheel_lr.offset_x = 0f;
            ret.wheel_rr.spring = 0.7000002f;
            ret.wheel_rr.preload = 0f;
            ret.wheel_rr.bump = 0.8333333f;
            ret.wheel_rr.rebound = 0.8333333f;
            ret.wheel_rr.camber = 0.5f;
            ret.wheel_rr.tire_pressure = 9f;
            ret.wheel_rr.offset_x = 0f;
            ret.wheel_lock = 0.5142857f;
            ret.brake_bias = 0.45f;
            ret.gearbox_0 = 1f;
            ret.gearbox_1 = 1f;
            ret.gearbox_2 = 1.4f;
            ret.gearbox_3 = 1f;
            ret.gearbox_4 = 0.6f;
            ret.gearbox_5 = 0.2f;
            ret.gearbox_6 = 0.5f;
            // final_drive is not read here, so every caller gets a ratio of 4.4 whatever it passes
            // in.
            ret.rear_end_ratio = 4.4f;
            ret.wedge = 0.5f;
            ret.left_weight = 0.52f;
            ret.nose_weight = 0.395f;
            // Trim and trackbar_r are 0 here, where every other preset uses 0.25 and 2.
            ret.trim = 0f;
            ret.trackbar_l = 0f;
            ret.trackbar_r = 0f;
            return ret;
        }
    }

    /// <summary>
    /// Describes a skill band by its top value (speed_factor) and its width (skill_range). The
    /// bottom is never stored and is recomputed as speed_factor - skill_range where needed.
    /// </summary>
    public class SkillTable
    {
        /// <summary>
        /// Top of the band, taken directly from max_skill; AdjustSkillFactor multiplies it in
        /// place.
        /// </summary>
        public float speed_factor;

        /// <summary>
        /// Width of the band, max minus min. It is positive only if min_skill was below max_skill,
        /// since MakeMinMax does not check the order.
        /// </summary>
        public float skill_range;

        /// <summary>
        /// Defaults to 1; only Make and SetDraftSkillF overwrite it.
        /// </summary>
        public float draft_skill_f = 1f;

        /// <summary>
        /// Defaults to 1.05; AdjustSkillFactor does not scale it, so it stays put while the band
        /// moves.
        /// </summary>
        public float max_adjusted_skill = 1.05f;

        /// <summary>
        /// Defaults to -1; only MakeMinMaxWithSRO changes it, and no method in this class reads it.
        /// </summary>
        public float speedrating_laptime_override = -1f;

        /// <summary>
        /// Private, so instances come only from the static factories below, each of which ends in
        /// MakeMinMax.
        /// </summary>
        private SkillTable()
        {
        }

        /// <summary>
        /// Builds the band through MakeMinMax, then stores sr_laptime as given, with no check on
        /// its sign or size.
        /// </summary>
        public static SkillTable MakeMinMaxWithSRO(float min_skill, float max_skill, float sr_laptime)
        {
            SkillTable s = SkillTable.MakeMinMax(min_skill, max_skill);

            s.speedrating_laptime_override = sr_laptime;

            return s;
        }

        /// <summary>
        /// Example: min 0.8 and max 1.0 give speed_factor 1.0 and skill_range 0.2. Passing the
        /// arguments the other way round gives a skill_range of -0.2.
        /// </summary>
        public static SkillTable MakeMinMax(float min_skill, float max_skill)
        {
            // Construct with minimum and maximum
            SkillTable s = new SkillTable();

            // speed_factor holds the maximum itself; the minimum survives only through
            // skill_range.
            s.speed_factor = max_skill;
            s.skill_range = max_skill - min_skill;

            return s;
        }

        // easier/harder is across the board, while tight/wide is biased in favor of hard
        public static SkillTable MakeMinMaxAuto(Skill skill, DifficultyModifier easier_harder, RangeModifier tight_wide)
        {
            // 1% shift relative to center depending on intent (+o)
            // 2% spread around 20% nominal (+r)
            float modifier_o = 0f;
            float modifier_r = 0f;

            // Difficulty values other than Easier and Harder leave modifier_o at 0, so the top
            // stays at its nominal value.
            switch (easier_harder)
            {
                case DifficultyModifier.Easier:
                    modifier_o -= 0.01f;
                    break;

                case DifficultyModifier.Harder:
                    modifier_o += 0.01f;
                    break;
            }

            // Any RangeModifier other than Wider or Tighter keeps the spread at 0.2; Wider gives
            // 0.22 and Tighter 0.18.
            switch (tight_wide)
            {
                case RangeModifier.Wider:
                    modifier_r += 0.02f;
                    break;

                case RangeModifier.Tighter:
                    modifier_r -= 0.02f;
                    break;
            }

            // total spread [nominal = 20%]            
            float s_range = 0.2f + modifier_r;

            float max_skill = 0f;
            float min_skill = 0f;

            // Only Easy, Medium and Hard have a top value. Any other Skill returns null before
            // MakeMinMax runs, so callers must check the result.
            switch (skill)
            {
                case Skill.Easy:
                    max_skill = 0.88f + modifier_o;
                    break;

                case Skill.Medium:
                    max_skill = 0.94f + modifier_o;
                    break;

                // With Harder, the Hard top becomes 1.01, above 1.
                case Skill.Hard:
                    max_skill = 1f + modifier_o;
                    break;

                default:
                    return null;
            }

            // Easy adds 0.02 to the minimum, which narrows its band. Medium, Harder, Wider gives
            // max 0.95, min 0.73 and range 0.22. Easy with neutral modifiers gives max 0.88, min
            // 0.70 and range 0.18.
            min_skill = max_skill - s_range + (skill == Skill.Easy ? 0.02f : 0f);

            return SkillTable.MakeMinMax(min_skill, max_skill);
        }

        /// <summary>
        /// Combines MakeMinMax with both optional fields in one call; speedrating_laptime_override
        /// keeps its default of -1.
        /// </summary>
        public static SkillTable Make(float min_skill, float max_skill, float draft_skill_f, float max_adjusted_skill)
        {
            SkillTable s = SkillTable.MakeMinMax(min_skill, max_skill);

            s.draft_skill_f = draft_skill_f;
            s.max_adjusted_skill = max_adjusted_skill;

            return s;
        }

        /// <summary>
        /// Changes this instance and returns it, so it can be chained after a factory, as in
        /// MakeMinMax(0.8f, 1f).SetDraftSkillF(0.9f). No range check is applied.
        /// </summary>
        public SkillTable SetDraftSkillF(float f)
        {
            draft_skill_f = f;

            return this;
        }

        /// <summary>
        /// Like SetDraftSkillF, it edits this object in place and returns it for chaining, with no
        /// range check.
        /// </summary>
        public SkillTable SetMaxAdjustedSkill(float f)
        {
            max_adjusted_skill = f;

            return this;
        }

        /// <summary>
        /// Scales both ends of the band by f, so the width scales by f too. Example: speed_factor
        /// 1.0, skill_range 0.2 and f 0.9 give a bottom of 0.72, a top of 0.9 and a range of 0.18.
        /// An f of 1 leaves the values unchanged, and an f of 0 collapses both to 0.
        /// </summary>
        public void AdjustSkillFactor(float f)
        {
            float s_factor = speed_factor;
            // The bottom is derived from the top before scaling, because skill_range alone cannot
            // be scaled without knowing where the band sits.
            float s_min = speed_factor - skill_range;

            s_factor *= f;
            s_min *= f;

            speed_factor = s_factor;
            // The width is rebuilt from the scaled ends; this matches skill_range * f up to float
            // rounding.
            skill_range = s_factor - s_min;            
        }
    }
}
