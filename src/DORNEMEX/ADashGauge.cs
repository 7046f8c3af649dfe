/*
 * Builds dashboard gauges for the car a viewport is focused on. CreateDashGauge picks a private
 * factory per GaugeType. Each factory captures the viewport index in lambdas that look up the
 * focus car and read its physics packet or component status on every call, so a gauge follows
 * whichever car is focused. Gauges come in three wrapper kinds: a needle angle from a float, a
 * text value, or both. The base class supplies a needle at min_angle and "---" text for whatever a
 * kind lacks.
 */
using UnityEngine;

namespace DORNEMEX
{
  namespace Dash
  {
    public abstract class ADashGauge
    {
      protected ADashGauge() { }

      /// <summary>
      /// Returns null for any GaugeType without a case here, so those types get no gauge.
      /// </summary>
      public static ADashGauge CreateDashGauge(GaugeType type, int viewport_idx)
      {
        switch (type)
        {
          case GaugeType.TACH:
            return make_tach_gauge(viewport_idx);
          case GaugeType.WATER_TEMP:
            return make_water_temp_gauge(viewport_idx);
          case GaugeType.OIL_TEMP:
            return make_oil_temp_gauge(viewport_idx);
          case GaugeType.FUEL:
            return make_fuel_gauge(viewport_idx);
          case GaugeType.GEAR:
            return make_gear_gauge(viewport_idx);
          case GaugeType.SPEED:
            return make_speed_gauge(viewport_idx);
        }

        return null;
      }

      /////////////////////////////////////
      public virtual float GetRotation(float min_angle, float max_angle, float min_val, float max_val)
      {
        // bad, but what else can we do?
        return min_angle;
      }
      /// <summary>
      /// Default text for gauges built without a string source; the rotation default above likewise
      /// pins a text-only gauge's needle at min_angle.
      /// </summary>
      public virtual string GetValueString()
      {
        return "---";
      }

      protected static PhysType.LCarPacket get_focus_car_packet(int viewport_idx)
      {
        // The focus car is looked up again on every read, so a gauge follows focus changes made
        // after it was created.
        int focus_car = JalvoTixMaster.GetGlobal().GetFocusCar(viewport_idx);
        return DORNEMEXProviderManager.GetGlobal().GetPhysXProvider().GetCarPacket(focus_car);
      }

      protected static PhysType.LCarComponentStatus get_focus_car_component_status(int viewport_idx)
      {
        int focus_car = JalvoTixMaster.GetGlobal().GetFocusCar(viewport_idx);

        PhysType.LCarComponentStatus s;
        PhysDLL.LMPhysicsGetCarComponentStatus(out s, focus_car);

        return s;
      }

      #region STATIC GAUGE GENERATORS
      private static ADashGauge make_tach_gauge(int viewport_idx)
      {
        System.Func<float> f0 = () => { return get_focus_car_packet(viewport_idx).ui_damage_redline_adjusted_rpm; };
        // Rounds the rpm up for display, so 3200.2 reads as "3201"; this lambda calls f0 again
        // rather than reusing a value.
        System.Func<string> f1 = () => { return Mathf.CeilToInt(f0()).ToString(); };

        return new GenericHybridGauge(f0, f1);
      }

      private static ADashGauge make_water_temp_gauge(int viewport_idx)
      {
        return new GenericRotationGauge(() => { return get_focus_car_component_status(viewport_idx).water_temp; });
      }

      private static ADashGauge make_oil_temp_gauge(int viewport_idx)
      {
        return new GenericRotationGauge(() => { return get_focus_car_component_status(viewport_idx).oil_temp; });
      }

      private static ADashGauge make_fuel_gauge(int viewport_idx)
      {
        System.Func<float> f = () => { return get_focus_car_component_status(viewport_idx).fuel; };


        // gallons to litres
        float max_val = DORNEMEXProviderManager.GetGlobal().GetDefaultChassis().fuel_capacity * 3.79f;
        // The capacity is read once, when the gauge is made. The text shows fuel as a percent of
        // it: capacity 10 gives max_val 37.9, and 18.95 fuel gives 50, shown as "50". The needle
        // maps the raw fuel value instead.
        System.Func<string> f_val = () =>
        {
          // (x - min) / (max - min) concept below
          float val = Mathf.InverseLerp(0f, max_val, f()) * 100f;
          // InverseLerp clamps to 0..1, so fuel past max_val shows 100, and rounding up makes any
          // fuel above zero show at least 1.
          return Mathf.CeilToInt(val).ToString();
        };

        return new GenericHybridGauge(f, f_val);
      }

      private static ADashGauge make_gear_gauge(int viewport_idx)
      {
        return new GenericStringGauge(() =>
        {
          int gear = get_focus_car_packet(viewport_idx).gear;
          if (gear < 0)
          {
            // reverse
            return "R";
          }
          else if (gear == 0)
          {
            // neutral
            return "N";
          }
          return gear.ToString();
        });
      }

      private static ADashGauge make_speed_gauge(int viewport_idx)
      {
        return new GenericStringGauge(() =>
        {
          float val = get_focus_car_packet(viewport_idx).speed;
          // The absolute value keeps the readout positive whatever the sign of speed, and Round
          // gives a whole number.
          return DORNEMEXMath.Abs(Mathf.Round(val / 0.44444445f)).ToString();
        });
      }
      #endregion // STATIC

      #region ADashGauge TYPES
      /// <summary>
      /// Needle-only gauge: maps the sampled value from the min_val..max_val range onto
      /// min_angle..max_angle through DORNEMEXMath.Map, and keeps the base "---" text.
      /// </summary>
      private class GenericRotationGauge : ADashGauge
      {
        private System.Func<float> m_f;
        public GenericRotationGauge(System.Func<float> f)
        {
          m_f = f;
        }
        public override float GetRotation(float min_angle, float max_angle, float min_val, float max_val)
        {
          return DORNEMEXMath.Map(min_val, max_val, min_angle, max_angle, m_f());
        }
      } // END class GenericRotationGauge

      /// <summary>
      /// Text-only gauge; its needle stays at the base min_angle.
      /// </summary>
      private class GenericStringGauge : ADashGauge
      {
        private System.Func<string> m_f;
        public GenericStringGauge(System.Func<string> f)
        {
          m_f = f;
        }
        public override string GetValueString()
        {
          return m_f();
        }
      } // END class GenericStringGauge

      /// <summary>
      /// Needle and text come from separate sources, and each call samples its own source with its
      /// own car lookup.
      /// </summary>
      private class GenericHybridGauge : ADashGauge
      {
        private System.Func<float> m_f0;
        private System.Func<string> m_f1;
        public GenericHybridGauge(System.Func<float> f0, System.Func<string> f1)
        {
          m_f0 = f0;
          m_f1 = f1;
        }
        public override string GetValueString()
        {
          return m_f1();
        }
        public override float GetRotation(float min_angle, float max_angle, float min_val, float max_val)
        {
          return DORNEMEXMath.Map(min_val, max_val, min_angle, max_angle, m_f0());
        }
      } // END class GenericHybridGauge

      #endregion // ADashGauge TYPES

    } // END ADashGauge

  } // END namespace Dash

} // END namespace DORNEMEX
