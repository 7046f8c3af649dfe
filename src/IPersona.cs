/*
 * An id-keyed driver persona: its names, handle, verified flag, home town, car number, star asset,
 * character preset, AI skill, asset id, selectability and unlock key.
 */
using UnityEngine;

public interface IPersona: IIdResourceType<PersonaId>
{   
	string driverName { get; }
	string firstName { get; }
	string lastName { get; }
	string twitterHandle { get; }
	bool isVerifiedPlayer { get; }
	string homeTown { get; }
	string carNumberString { get; }
	string starDriverAssetName { get; }
	TextAsset characterPreset { get; }
   AISkill aiSkill { get; }
	PersonaId assetId { get; }
	bool playerSelectable { get; }
	string unlockKey { get; }
}
