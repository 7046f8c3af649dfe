/// <summary>
/// An int-backed shadow mode enum numbered from zero; the trailing MAX equals 9, the count of
/// values before it.
/// </summary>
public enum DORNEMEX_LAYERS : int
{
   SHADOWS_ONLY = 0,               
   CAR_SHADOW_ON,                  
   CAR_SHADOW_OFF,                 
   CAR_SHADOW_TWOSIDED,            
   TERRAIN_SHADOW_ON,              
   TERRAIN_SHADOW_OFF,             
   REGULAR_SHADOW_ON,              
   REGULAR_SHADOW_TWOSIDED,
   NO_SHADOWS,
   MAX
}
