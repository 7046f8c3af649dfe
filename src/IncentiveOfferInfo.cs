/*
 * Asset that bundles three incentives, at easy, medium and hard difficulty, for one league and
 * offer class, identified by an IncentiveOfferId. All fields are set in the inspector and exposed
 * read-only.
 */
using System;
using DORNEMEX;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "New Incentive Offer.asset", menuName = "DORNEMEX/Career/Incentives/Incentive Offer")]
public class IncentiveOfferInfo : ScriptableObject, IIncentiveOfferInfo
{
    [SerializeField] private IncentiveOfferId _id;
    [SerializeField] private IncentiveInfo _easy_incentive;
    [SerializeField] private IncentiveInfo _medium_incentive;
    [SerializeField] private IncentiveInfo _hard_incentive;
    [SerializeField] private LeagueType _league;
    [SerializeField] private IncentiveOfferClass _offer_class;

    public IncentiveInfo easyIncentive { get { return _easy_incentive; } }
    public IncentiveInfo mediumIncentive { get { return _medium_incentive; } }
    public IncentiveInfo hardIncentive { get { return _hard_incentive; } }
    public LeagueType league { get { return _league; } }
    public IncentiveOfferClass offerClass { get { return _offer_class; } }
    /// <summary>
    /// Read from the easy incentive alone, so _easy_incentive must be assigned for this to work.
    /// </summary>
    public int raceCount { get { return _easy_incentive.races; } }

    public IncentiveOfferId id { get { return _id; } }
}
