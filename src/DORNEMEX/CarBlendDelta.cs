using UnityEngine;

namespace DORNEMEX
{
  namespace CarManager
  {

    /// <summary>
    /// Asset that stores the per-shape delta data, saved by Unity as a ScriptableObject.
    /// </summary>
    [System.Serializable]
    public class CarBlendDelta : ScriptableObject
    {
      [SerializeField] public DeltaData[] deltas;
    } // END class CarBlendDelta

  } // END namespace CarManager
} // END namespace DORNEMEX
