/*
 * String-backed id type for incentive offers, with one shared NONE instance built through the
 * private constructor.
 */
using System;

[Serializable]
public class IncentiveOfferId : BaseIdType<string, IncentiveOfferId>
{
    public static readonly IncentiveOfferId NONE_INCENTIVE_OFFFER_ID = new IncentiveOfferId("NONE");

    public IncentiveOfferId() { }
    private IncentiveOfferId(string val) : base(val) { }
}
