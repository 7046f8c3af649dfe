/*
 * An id-keyed trophy with a name, a size enum, a flag for hiding the stand, and a sprite.
 */
using UnityEngine;
using DORNEMEX;
using TrophyData = DORNEMEX.TrophyData;

public interface ITrophyInfo: IIdResourceType<TrophyId>
{
	
	string trophyName { get; }
	
	TrophyData.TrophySize size { get; }
	
	bool hideStand { get; }
	
	Sprite trophySprite { get; }
}
