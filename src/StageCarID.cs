/// <summary>
/// One car in a stage's finishing order: its index in the car list and the participant driving it.
/// </summary>
public struct StageCarID
{
    public int car;
    public ParticipantId participant_id;
}
