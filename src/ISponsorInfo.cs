using UnityEngine;
using DORNEMEX;
using DORNEMEX.CarManager;

/// <summary>
/// An id-keyed sponsor with a name, description, per-race payout and signing bonus. It sets
/// position, fan and alignment requirements, and gives a rank, logo index, car model, paint kit
/// index, and a part discount for one brand.
/// </summary>
public interface ISponsorInfo: IIdResourceType<SponsorId>
{
	string sponsorName { get; }	
	string description { get; }
	int perRacePayout { get; }
	int signingBonus { get; }
	int posReq { get; }
	int fanReq { get; }
	int alignReq { get; }
	int rank { get; }
	int logoIdx { get; }
	CarModel model { get; }
	int paintKitSkinIdx { get; }
	CarPartBrand discountBrand { get; }
	float partDiscount { get; }
}
