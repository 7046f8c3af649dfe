/*
 * Bundles a team's payout amount, sponsor logo and whether the player owns the team.
 */
using UnityEngine;

public struct TeamPayout
{
    public float payout;
    public Sprite sponsorLogo;
    public bool isPlayerOwned;
    public TeamPayout(float p, Sprite sponsor_logo, bool is_player_owned)
    {
        payout = p;
        sponsorLogo = sponsor_logo;
        isPlayerOwned = is_player_owned;
    }
}
