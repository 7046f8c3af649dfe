using System;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.UI;

/// <summary>
/// Serializable string id for sponsors; the private constructor limits who can create one from a
/// value.
/// </summary>
[System.Serializable]
public class SponsorId : BaseIdType<string, SponsorId>
{
  public SponsorId() {}
  
  private SponsorId(string val) : base(val) { }
}

/// <summary>
/// Asset wrapper so a sponsor id can be picked in the editor.
/// </summary>
[CreateAssetMenu(fileName = "New Sponsor Id.asset", menuName = "DORNEMEX/Career/Sponsor Id")]
public class SponsorIdAsset : BaseIdAsset<string, SponsorId> { }
