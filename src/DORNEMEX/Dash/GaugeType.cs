/*
 * Dashboard gauge kinds, tachometer first, valued 0–9 with no count member.
 */
namespace DORNEMEX.Dash {

    public enum GaugeType {
        TACH,
        WATER_TEMP,
        WATER_PRESSURE,
        OIL_TEMP,
        OIL_PRESSURE,
        VOLTS,
        FUEL,
        FUEL_PRESSURE,
        GEAR,
        SPEED
    }
}
