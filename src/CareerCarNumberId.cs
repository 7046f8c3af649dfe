using System;

/// <summary>
/// Type-safe string id for career car numbers. The public constructor is for serialization only.
/// </summary>
[Serializable]
public class CareerCarNumberId : BaseIdType<string, CareerCarNumberId>
{
    // Serialization constructor
    public CareerCarNumberId() {}

    private CareerCarNumberId(string val) : base(val) {}
}
