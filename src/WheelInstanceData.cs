using System;

/// <summary>
/// The two values (a float2, read as .r and .g) the instanced wheel shader takes for one wheel's
/// rim, as the tire instancing data lists them per rim material. Laid out as the shader's buffer
/// expects, so the field order matters.
/// </summary>
[Serializable]
public struct WheelInstanceData
{
    public float r;
    public float g;
}
