/*
 * Shows a two-player rolling season summary. On init the screen builds a card list for each player
 * from the rolling season tracker, sums each player's points before and after the newest event,
 * grants split-screen awards and marks the earlier leader. Its transition animates both displays
 * in parallel, then moves the leader badge if the lead changed, and only then reveals the accept
 * prompt. The handler waits for accept and returns HA_ACCEPT.
 */
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Screens.Popups.TestInput_Popup;
using DORNEMEX.UI.MachUI;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.SplitScreen_RollingSeasonUpdate
{
   public class SplitScreen_RollingSeasonUpdateReturn : HandlerReturn
   {
      public SplitScreen_RollingSeasonUpdateReturn(HandlerAction action_to_exit) : base(action_to_exit)
      {
      }
   }

   public class SplitScreen_RollingSeasonUpdate : AMachScreen
   {

      [SerializeField] RollingSeasonPointsDisplay[] m_season_displays;
      [SerializeField] MUI_ButtonPrompt m_accept_button;

      /// <summary>
      /// Counts only non-null events in player 1's list; the award checks use it.
      /// </summary>
      int m_event_count;
      struct PointTotals
      {
         public int Old;
         public int New;
      }

      /// <summary>
      /// Old and New point sums for each player, indexed by P1 and P2.
      /// </summary>
      PointTotals[] m_totals = new PointTotals[PLAYER_MAX];

      //=========================================================

      const int PLAYER_MAX = 2;
      const int P1 = 0;
      const int P2 = 1;

      const bool ALLOWS_SKIPPING = true;

      const float PRE_ANIMATION_DELAY = 1.5f;
      const float PRE_LEADER_AWARD_DELAY = 0.25f;
      const float DELAY_IN_TRANSFER_OF_WINNER = 0.25f;

      //==============================

      RollingSeasonDataElement make_rolling_card_element(RollingSeasonEvent event_data)
      {
         // A null event still yields an empty card, so each player's card list keeps one entry per
         // tracker slot.
         if (event_data == null)
         {
            return new RollingSeasonDataElement();
         }

         string track_name = GSProxy.gameState.GetGameDataProvider().trackList.GetById(event_data.TrackId).trackName;
         RollingSeasonDataElement data = new RollingSeasonDataElement(track_name, event_data.Points, event_data.Place);

         data.SetPayload(event_data.Points);

         return data;
      }

      //===============================

      void init_rolling_seasons()
      {
         IRollingSeasonTracker tracker = GSProxy.gameState.GetRollingSeasonTracker();

         var player_data = new List<RollingSeasonDataElement>[PLAYER_MAX];

         for (int i = 0; i < player_data.Length; ++i)
         {
            player_data[i] = new List<RollingSeasonDataElement>();
         }

         for (int p = P1; p < PLAYER_MAX; ++p)
         {
            // Maps the player slot to the quick race participant id used by the tracker.
            var pid = ParticipantId.QUICKRACE_PLAYER_ID[p];
            var the_list = tracker.GetList(pid);

            for (int event_idx = 0; event_idx < the_list.Count; ++event_idx)
            {
               var event_data = the_list[event_idx];

               player_data[p].Add(this.make_rolling_card_element(event_data));

               if (event_data == null)
               {
                  continue;
               }

               if (p == P1)
               {
                  m_event_count++;
               }

               // Old sums every event except the last, and New sums every event except the first.
               // Example with points 10, 20, 30: Old = 10 + 20 = 30, New = 20 + 30 = 50. With a
               // single event, index 0 takes the first branch, so Old gets its points and New
               // stays 0.
               if (event_idx == 0)
               {
                  m_totals[p].Old += event_data.Points;
               }
               else if (event_idx == the_list.Count - 1)
               {
                  m_totals[p].New += event_data.Points;
               }
               else
               {
                  m_totals[p].Old += event_data.Points;
                  m_totals[p].New += event_data.Points;
               }
            }
            // Awards depend only on player 1's non-null event count: 1 to 3 events grant
            // SPLIT_SCREEN_CHAMP, and 4 or more also grant SPLIT_SCREEN_CHAMP_4_RACE.
            if (p == P1 && m_event_count > 0)
            {
               AwardManager.NotifyAwardCompleted(AwardType.SPLIT_SCREEN_CHAMP);

               if (m_event_count >= 4)
               {
                  AwardManager.NotifyAwardCompleted(AwardType.SPLIT_SCREEN_CHAMP_4_RACE);
               }
            }
         }

         // Strict comparisons mean that on equal Old totals neither display starts as leader.
         m_season_displays[P1].Initialize(player_data[P1], is_leader:
            m_totals[P1].Old > m_totals[P2].Old);
         m_season_displays[P2].Initialize(player_data[P2], is_leader:
            m_totals[P1].Old < m_totals[P2].Old);
      }

      //===============================
      protected override void mach_init()
      {
         // The accept prompt stays hidden until the transition animations finish.
         m_accept_button.gameObject.SetActive(false);

         for (int i = 0; i < m_season_displays.Length; i++)
         {
            // Player numbers shown are 1-based, so slot 0 displays as player 1.
            m_season_displays[i].SetPlayerNumber(i + 1);
         }
         this.init_rolling_seasons();
      }
      //===================================================

      private IEnumerator animate_leader(int p, bool show)
      {
         yield return m_anim_system.PlayTransition(m_season_displays[p].Animate_Show_Leader(show), true);
      }

      //=========================================================

      protected override IEnumerator mach_transition_on()
      {
         yield return new WaitForSeconds(PRE_ANIMATION_DELAY);

         int p1_t = m_totals[P1].Old;
         int p2_t = m_totals[P2].Old;

         // On equal Old totals old_top is set to -1 below, so no earlier leader exists to hide.
         int old_top = p1_t > p2_t ? P1 : P2;

         if (m_totals[P1].Old == m_totals[P2].Old)
         {
            old_top = -1;
         }

         // Equal New totals pick P2 here; the leader badge is still not shown for a tie, because
         // the New totals are compared again before showing it.
         int top = m_totals[P1].New > m_totals[P2].New ? P1 : P2;

         var anim_list = new List<IEnumerator>();

         for (int i = P1; i < PLAYER_MAX; ++i)
         {
            anim_list.Add(m_season_displays[i].Animate_Update(i == top));
         }

         // Both displays animate together, and this waits until all of them have finished.
         yield return ParallelCoroutine.StartCoroutine(anim_list);

         yield return new WaitForSeconds(DELAY_IN_TRANSFER_OF_WINNER);

         // The leader badge changes only when the leading player changes.
         if (old_top != top)
         {
            if (old_top >= 0)
            {
               if (p1_t != p2_t)
               {
                  // Hides the badge on the earlier leader, then pauses briefly before the new
                  // badge appears.
                  yield return animate_leader(p1_t > p2_t ? P1 : P2, show: false);
                  yield return new WaitForSeconds(PRE_LEADER_AWARD_DELAY);
               }
            }

            p1_t = m_totals[P1].New;
            p2_t = m_totals[P2].New;
            // Switches to the New totals, so the badge goes to whichever player now leads
            // strictly.
            if (p1_t != p2_t)
            {
               DORNEMEXAudio.PlayUISound(UISound.PresentBig);
               yield return animate_leader(p1_t > p2_t ? P1 : P2, show: true);
            }
         }
            
         m_accept_button.gameObject.SetActive(true);
         yield break;
      }
   }


   public class SplitScreen_RollingSeasonUpdateHandler : AMachScreenHandler<SplitScreen_RollingSeasonUpdateReturn>
   {
      public SplitScreen_RollingSeasonUpdateHandler() : base(typeof(SplitScreen_RollingSeasonUpdate).ToString(), HandlerAction.HA_PRESENT)
      {
      }

      //=====================================================

      protected override IEnumerator mach_transition_on()
      {
         yield return base.mach_transition_on();
      }

      /// <summary>
      /// Checks accept once per frame and exits on the frame after it is pressed.
      /// </summary>
      protected override IEnumerator mach_update()
      {
         bool should_exit = false;

         while (!should_exit)
         {
            // Gets called every frame, unless a 'continue' is hit
            if (m_input_state.ACCEPT_BTN)
            {
               SetReturnValue(new SplitScreen_RollingSeasonUpdateReturn(HandlerAction.HA_ACCEPT));
               should_exit = true;
            }

            yield return null;
         }
      }

      public override SplitScreen_RollingSeasonUpdateReturn GetExitValue()
      {
         // A forced exit reports HA_EXIT instead of HA_ACCEPT.
         return new SplitScreen_RollingSeasonUpdateReturn(HandlerAction.HA_EXIT);
      }
   }
}
