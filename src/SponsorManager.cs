/*
 * Holds each league's sponsor data and, after HookUpSponsorLogos runs, one logo sprite per sponsor
 * id. It filters sponsors by the player's position, fan count and alignment. The logo dictionary
 * is created only in HookUpSponsorLogos, so GetLogo, GetSponsorByTeam and CleanUp depend on that
 * coroutine having finished.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SponsorManager {
  private LeagueBundle<ISponsorInfoList> m_sponsor_info_lists;
  private LiteDictionary<SponsorId, UnityEngine.Sprite> m_logos;

  public SponsorManager(LeagueBundle<ISponsorInfoList> sponsor_info_lists) {
    m_sponsor_info_lists = sponsor_info_lists;
  }

  /// <summary>
  /// All three checks always run, and the sponsor is signable only when each one passes.
  /// </summary>
  private bool check_is_sponsor_signable(ISponsorInfo sponsor, int pos, int fan_count, int alignment) {
    bool pos_ok = check_pos(sponsor, pos);
    bool fans_ok = check_fans(sponsor, fan_count);
    bool alignment_ok = check_alignment(sponsor, alignment);

    return pos_ok && fans_ok && alignment_ok;
  }

  private bool check_pos(ISponsorInfo sponsor, int pos) {
    // -1 means no position requirement. Otherwise smaller positions are better, so a posReq of 10
    // accepts pos 7 and rejects pos 12.
    return (sponsor.posReq == -1 || sponsor.posReq >= pos);
  }

  private bool check_fans(ISponsorInfo sponsor, int fan_count) {
    return sponsor.fanReq <= fan_count;
  }

  private bool check_alignment(ISponsorInfo sponsor, int alignment) {
    // The sign of alignReq picks the direction: 0 accepts any alignment, 25 needs at least 25, and
    // -20 accepts -30 but rejects -10.
    if (sponsor.alignReq == 0) {
      return true;
    } else if (sponsor.alignReq > 0) { // must be nice enough
      return alignment >= sponsor.alignReq;
    } else { // must be mean enough
      return alignment <= sponsor.alignReq;
    }
  }

  /// <summary>
  /// Coroutine that enables the paint kit in decals-only mode for all car models while the logos
  /// are copied. It disables the kit again once every league's sponsors are processed.
  /// </summary>
  public IEnumerator HookUpSponsorLogos() {
    var pkb = DORNEMEX.UI.PaintKitTextureBuilder.PaintKitCarTextureBuilder.Instance;
    var decals = pkb.GetDecalIconList();
    yield return pkb.EnablePaintKit(LeagueType.MAX, pkb.AllCarModels(), DORNEMEX.UI.PaintKitTextureBuilder.PaintKitCarTextureBuilder.PaintkitMode.DecalsOnly);

    m_logos = new LiteDictionary<SponsorId, Sprite>();

    m_sponsor_info_lists.DoForAllLeagues((sponsors, league) => {
      foreach (ISponsorInfo s in sponsors) {
        const int set_idx = 3; // Sprites for the decals that have been imported are stored in set 3
        var logoSpriteData = decals.Find(d => d.sfd.set == set_idx && d.sfd.idx_in_set == s.logoIdx);
        // Each logo is an instantiated copy owned by this manager, and CleanUp destroys these
        // copies.
        m_logos.Add(s.id, GameObject.Instantiate(logoSpriteData.sprite));
      }
    });

    yield return pkb.DisablePaintKit();
  }

  public ISponsorInfoList GetAllSponsors(LeagueType league) {
    return m_sponsor_info_lists.GetByLeague(league);
  }

  public List<ISponsorInfo> GetSignableSponsors(LeagueType league, int pos, int fan_count, int alignment) {
    ISponsorInfoList sponsor_info_list = m_sponsor_info_lists.GetByLeague(league);
    List<ISponsorInfo> signable_list = new List<ISponsorInfo>();

    foreach (ISponsorInfo sponsor in sponsor_info_list) {
      if (check_is_sponsor_signable(sponsor, pos, fan_count, alignment)) {
        signable_list.Add(sponsor);
      }
    }

    return signable_list;
  }

  public ISponsorInfo GetSponsor(LeagueType league, SponsorId sponsor_id) {
    return m_sponsor_info_lists.GetByLeague(league).GetById(sponsor_id);
  }

  public DORNEMEX.GameState.SponsorDisplay GetSponsorByTeam(ITeamInfo team) {
    ISponsorInfo sponsor_info = m_sponsor_info_lists.GetByLeague(team.league).GetById(team.sponsorId);
    return new DORNEMEX.GameState.SponsorDisplay(sponsor_info, m_logos[sponsor_info.id]);
  }

  public Sprite GetLogo(SponsorId sponsor_id) {
    return m_logos[sponsor_id];
  }

  /// <summary>
  /// These public wrappers let callers test each requirement separately, using the same rules as
  /// GetSignableSponsors.
  /// </summary>
  public bool CheckPos(ISponsorInfo sponsor, int pos) {
    return check_pos(sponsor, pos);
  }

  public bool CheckFans(ISponsorInfo sponsor, int fans) {
    return check_fans(sponsor, fans);
  }

  public bool CheckAlignment(ISponsorInfo sponsor, int align) {
    return check_alignment(sponsor, align);
  }

  public bool CheckIsSponsorSignable(ISponsorInfo sponsor, int pos, int fans, int align) {
    return check_is_sponsor_signable(sponsor, pos, fans, align);
  }

  /// <summary>
  /// Destroys the sprite copies made in HookUpSponsorLogos; the dictionary keeps its entries.
  /// </summary>
  public void CleanUp() {
    foreach (var logo in m_logos) {
      GameObject.Destroy(logo.Value);
    }
  }
}
