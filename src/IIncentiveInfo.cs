/*
 * An incentive resource with a race count and goals, plus an offer class enum (A to C) and a
 * difficulty enum (easy to hard).
 */
using System.Collections.Generic;

public interface IIncentiveInfo: IIdResourceType<IncentiveId>
{
   int races { get; }
   List<IncentiveGoal> goals { get; }
}

public enum IncentiveOfferClass {
   IOC_RANK_A,
   IOC_RANK_B,
   IOC_RANK_C,
}

public enum IncentiveDifficulty {
   ID_EASY,
   ID_MEDIUM,
   ID_HARD
}
