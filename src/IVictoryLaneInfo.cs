/*
 * An id-keyed victory lane setup: the sequence position and rotation, the sky dome rotation and
 * hour, and the sun rotation.
 */
using UnityEngine;

public interface IVictoryLaneInfo: IIdResourceType<VictoryLaneId> {
    
    Vector3 victorySequencePos { get; }
    Vector3 victorySequenceRotation { get; }
    Vector3 skyDomeRotation { get; }
    float skyDomeTODHour { get; }
    Vector3 sunRotation { get; }

}
