/*
 * Builds the value-file object collections for a race and adds them to a collection provider. They
 * are catch-up data, league data, physics and cameras for the stock car built from the chassis
 * passed in, and pace car physics built from the CUP default chassis.
 */
using DORNEMEX;
using PhysicsObjects;
using NHostData;
using System.Collections.Generic;

public class DLLGameDataHelper
{
    /// <summary>
    /// Any league other than XFINITY, TRUCK and CUP returns null.
    /// </summary>
    public static ICarPhysicsData GetDefaultChassisData(LeagueType league)
    {
        switch (league)
        {
            case LeagueType.XFINITY:
                return new Sprint305Chassis();
            case LeagueType.TRUCK:
                return new SprintMidgetChassis();
            case LeagueType.CUP:
                return new Sprint410Chassis();
            default:
                return null;
        }
    }

    private static IValueFileObjectCollection make_stock_car_physics_val(ICarPhysicsData cd)
    {
        return PhysicsVALCreator.MakePhysicsVAL("stock.car/physics.val", cd);
    }

    /// <summary>
    /// A null camera list is skipped. On-car TV cameras are all filed under the same fixed key,
    /// while chase and fixed on-car cameras are keyed by their camera_type name.
    /// </summary>
    private static IValueFileObjectCollection make_stock_car_cameras_val(ICarPhysicsData cd)
    {
        CValueFileObjectCollection r = 
            new CValueFileObjectCollection("stock.car/cameras.val");

        List<OnCarTVCamera> tvs = cd.GetOnCarTVCameras();
        if (tvs != null)
        {
            for (int i = 0; i < tvs.Count; ++i)
                r.AddObject("OnCarTVCamera", tvs[i]);
        }

        List<ChaseCamera> cams = cd.GetChaseCameras();
        if (cams != null)
        {
            for (int i = 0; i < cams.Count; ++i)
                r.AddObject(cams[i].camera_type.ToString(), cams[i]);
        }

        List<FixedOnCarCamera> oncams = cd.GetFixedOnCarCameras();
        if (oncams != null)
        {
            for (int i = 0; i < oncams.Count; ++i)
                r.AddObject(oncams[i].camera_type.ToString(), oncams[i]);
        }
        return r;
    }

    private static IValueFileObjectCollection make_pace_car_physics_val()
    {
        // The pace car uses the CUP chassis whatever league is being raced.
        ICarPhysicsData cd = GetDefaultChassisData(LeagueType.CUP);
        return PhysicsVALCreator.MakePhysicsVAL("pacecar.car/physics.val", cd);
    }

    public static void AddSomeGameObjects(CValueFileObjectCollectionProvider dst, ICarPhysicsData cd,
        DORNEMEX.TrackData.DriverRankingCategory drs, DORNEMEX.TrackData.HighLineCategory hrc)
    {
        // The same cd feeds both the stock car physics and its cameras; the pace car builds its
        // own chassis data.
        dst.AddCollection(AIObjects.MakeCatchupVAL());
        dst.AddCollection(GameObjects.MakeLeagueVAL(drs, hrc));
        dst.AddCollection(make_stock_car_physics_val(cd));
        dst.AddCollection(make_pace_car_physics_val());
        dst.AddCollection(make_stock_car_cameras_val(cd));
    }
}
