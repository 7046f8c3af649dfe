using System;
using UnityEngine;

/// <summary>
/// Editor-authored placement of the victory lane sequence at one track: where it plays, and the
/// sky and sun it plays under.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Victory Lane Info.asset", menuName = "DORNEMEX/Events/Victory Lane Info")]
public class VictoryLaneInfo : ScriptableObject, IVictoryLaneInfo
{
    [SerializeField]
    private VictoryLaneId   _id;

    [SerializeField]
    private Vector3         _victorySequencePos;

    /// <summary>
    /// Euler angles in degrees, as are the other rotations.
    /// </summary>
    [SerializeField]
    private Vector3         _victorySequenceRotation;

    [SerializeField]
    private Vector3         _skyDomeRotation;

    [SerializeField]
    private float           _skyDomeTODHour;

    [SerializeField]
    private Vector3         _sunRotation;

    public VictoryLaneId id { get { return _id; } }
    public Vector3 victorySequencePos { get { return _victorySequencePos; } }
    public Vector3 victorySequenceRotation { get { return _victorySequenceRotation; } }
    public Vector3 skyDomeRotation { get { return _skyDomeRotation; } }
    public float skyDomeTODHour { get { return _skyDomeTODHour; } }
    public Vector3 sunRotation { get { return _sunRotation; } }
}
