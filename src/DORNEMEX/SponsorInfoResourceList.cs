using System;
using UnityEngine;

namespace DORNEMEX
{
  /// <summary>
  /// Editor asset collecting every SponsorInfo.
  /// </summary>
  [CreateAssetMenu(fileName = "New Sponsor Info List.asset", menuName = "DORNEMEX/Career/Sponsor Info List")]
  [System.Serializable]
  public class SponsorInfoResourceList : IdResourceList<SponsorInfo, ISponsorInfo, SponsorId> { }
}
