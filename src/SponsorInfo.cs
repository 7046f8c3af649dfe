using DORNEMEX;
using DORNEMEX.CarManager;
using System;
using UnityEngine;

/// <summary>
/// Editor-authored sponsor definition; all values are read-only through ISponsorInfo.
/// </summary>
[System.Serializable, CreateAssetMenu(fileName = "New Sponsor Info.asset", menuName = "DORNEMEX/Career/Sponsor Info")]
public class SponsorInfo : ScriptableObject, ISponsorInfo
{
  [SerializeField]
  private SponsorIdAsset _id_asset;

  [SerializeField]
  private string _sponsor_name;

  [SerializeField]
  private string _description;

  [SerializeField]
  private int _per_race_payout;

  [SerializeField]
  private int _signing_bonus;

  /// <summary>
  /// Requirement values a team must meet to qualify for this sponsor.
  /// </summary>
  [SerializeField]
  private int _pos_req;

  [SerializeField]
  private int _fan_req;

  [SerializeField]
  private int _align_req;

  [SerializeField]
  private int _rank;

  [SerializeField]
  private int _logo_idx;

  [SerializeField]
  private CarModel _model;

  [SerializeField]
  private int _paint_kit_skin_idx;

  [SerializeField]
  private CarPartBrand _discountBrand;

  /// <summary>
  /// Discount applied to parts of discountBrand.
  /// </summary>
  [SerializeField]
  private float _partDiscount;

  /// <summary>
  /// Reads the id from the linked asset; a missing asset makes this throw.
  /// </summary>
  public SponsorId id { get { return _id_asset.id; } }
  public string sponsorName { get { return _sponsor_name; } }
  public string description { get { return _description; } }
  public int perRacePayout { get { return _per_race_payout; } }
  public int signingBonus { get { return _signing_bonus; } }
  public int posReq { get { return _pos_req; } }
  public int fanReq { get { return _fan_req; } }
  public int alignReq { get { return _align_req; } }
  public int rank { get { return _rank; } }
  public int logoIdx { get { return _logo_idx; } }
  public CarModel model { get { return _model; } }
  public int paintKitSkinIdx { get { return _paint_kit_skin_idx; } }
  public CarPartBrand discountBrand { get { return _discountBrand; } }
  public float partDiscount { get { return _partDiscount; } }

}
