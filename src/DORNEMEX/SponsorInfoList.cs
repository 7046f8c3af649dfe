using UnityEngine;
using DORNEMEX;

namespace DORNEMEX
{
  /// <summary>
  /// Runtime lookup of sponsor info by SponsorId, built from the resource list asset.
  /// </summary>
  public class SponsorInfoList : IdDataList<SponsorInfoResourceList, SponsorInfo, ISponsorInfo, SponsorId>, ISponsorInfoList
  {
    public SponsorInfoList(SponsorInfoResourceList sirl) : base(sirl) { }
  }
}
