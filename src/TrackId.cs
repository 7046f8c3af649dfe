using System;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

[Serializable]
public class TrackId : BaseIdType<string, TrackId>
{
}

public class TrackIdAsset : BaseIdAsset<string, TrackId>
{
}
