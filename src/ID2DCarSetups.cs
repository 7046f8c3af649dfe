/*
 * Supplies three garage setups: default, advanced and AI.
 */
using NHostData;

public interface  ID2DCarSetups {
   GarageSetup GetDefaultSetup();
   GarageSetup GetAdvancedSetup();
   GarageSetup GetAISetup();
}
