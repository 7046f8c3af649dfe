using System;

/// <summary>
/// Who a car is in a race: the persona it drives as, the participant it scores for, and its look.
/// </summary>
[Serializable]
public class CarPassport
{
    public PersonaId persona_id;
    public ParticipantId participant_id;
    public CarAppearanceId appearance_id;

    public CarPassport(PersonaId persona_id, ParticipantId participant_id, CarAppearanceId appearance_id)
    {
        this.persona_id = persona_id;
        this.participant_id = participant_id;
        this.appearance_id = appearance_id;
    }
}
