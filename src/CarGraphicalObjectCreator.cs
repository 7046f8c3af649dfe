/*
 * Builds the graphical objects for a car in the global car list. MakeCarShell creates the
 * simulated car shell for the entry's appearance. For player cars only, it also attaches a
 * CarInstancePlayer and a cockpit. MakeCarWheel asks the shared wheel drawer for one wheel. For
 * player cars the order of steps matters: the cockpit is parented and zeroed before the league
 * nudge is applied, and it is handed to CarInstancePlayer.SetCockpit in the same call, before that
 * component's Start can run.
 */
using DORNEMEX;
using DORNEMEX.CarManager;
using DORNEMEX.EventData;
using DORNEMEX.GameState;
using static DORNEMEX.GameState.SettingsAddenda1;
using DORNEMEX.Globals;
using DORNEMEX.MetaGame;
using DORNEMEX.Utility;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;

internal class CarGraphicalObjectCreator : ICarGraphicalObjectCreator
{
    /// <summary>
    /// Added to the cockpit's local z for Xfinity appearances; because MakeCarShell first zeroes
    /// the local position, the cockpit ends at z = -0.105 relative to the car.
    /// </summary>
    public const float XFINITY_COCKPIT_NUDGE_Z = -0.105f;

    GameObject ICarGraphicalObjectCreator.MakeCarShell(int car_idx)
    {
        CarList cl = CarList.GetGlobal();
        CarAppearanceId appearance_id = cl[car_idx].passport.appearance_id;

        GameObject car_obj = DORNEMEX.CarManager.CarManager.CreateSimCar(appearance_id, car_idx);
        if (cl[car_idx].IsPlayerCar())
        {
            CarInstancePlayer cip = car_obj.AddComponent<CarInstancePlayer>();
            cip.SetCarNumber(car_idx);

            ICarAppearance appearance = CarAppearanceManager.GetCarAppearance(appearance_id);
            GameObject cockpit = DORNEMEX.CarManager.CarManager.CreateCockpit(appearance);
            Transform cockpit_xform = cockpit.transform;

            cockpit_xform.SetParent(car_obj.transform);
            cockpit_xform.localPosition = Vector3.zero;
            cockpit_xform.localRotation = Quaternion.identity;
            // Must come after the zeroing above, since the adjustment adds to the current local
            // position rather than setting it.
            adjust_cockpit_for_league(cockpit, appearance.league);
                
            DriverDashUniform ddu = cockpit.GetComponentInChildren<DriverDashUniform>();
            if (ddu != null)
                ddu.SetUniform(appearance.uniform);

            SteeringWheelController swc = cockpit.transform.GetChildComponentInHierarchy<SteeringWheelController>();
            if (swc != null)
            {
                // Player entries are read as PlayerCarEntry to get the player index, which the
                // steering wheel needs along with the car index.
                PlayerCarEntry player_car_entry = (PlayerCarEntry)cl[car_idx];
                int player_idx = player_car_entry.player_idx;
                swc.SetCarIndex(car_idx, player_idx);
            }

            cip.SetCockpit(cockpit);
        }

        return car_obj;
    }

    /// <summary>
    /// Only Xfinity changes the position; every other league leaves the cockpit where MakeCarShell
    /// placed it.
    /// </summary>
    private static void adjust_cockpit_for_league(GameObject cockpit, LeagueType league)
    {
        Transform xform = cockpit.transform;

        switch (league)
        {
            // Xfinity seating position needs to be much farther back.
            case LeagueType.XFINITY:
                Vector3 pos = xform.localPosition;
                pos.z += XFINITY_COCKPIT_NUDGE_Z;
                xform.localPosition = pos;
                break;
        }
    }

    IGfxWheel ICarGraphicalObjectCreator.MakeCarWheel(int car_idx, int wheel_idx)
    {
        var cl = CarList.GetGlobal();
        CarAppearanceId appearance_id = cl[car_idx].passport.appearance_id;

        WheelInstanceData wheel_inst_data = DORNEMEX.CarManager.CarManager.GetWheelInstanceDataUsingCarAppearance(appearance_id, wheel_idx);

        // The drawer receives the car index here, the same number CarInstancePlayer later passes
        // to SetWheelsVisible to show or hide this car's wheels.
        return DORNEMEXWheelDrawer.Instance.AddWheel(wheel_inst_data, car_idx);
    }
}
