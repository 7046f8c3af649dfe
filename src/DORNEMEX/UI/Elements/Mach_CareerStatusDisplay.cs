/*
 * Shows career money and fan totals with group separators and a momentum badge, and builds the
 * animations that change them. SetData stores the values and writes the texts at once. UpdateMoney
 * and UpdateFans return count-up sequences that step from the stored value to a new one; each step
 * plays a sound, writes the text and waits, and the caller plays the sequence. Anim_GainedMomentum
 * is a coroutine that reveals the badge with a transition and a fade, then leaves a looping pulse
 * running through this display's own animation system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Elements
{
    public class Mach_CareerStatusDisplay : MonoBehaviour
    {
		#region Refs
		[SerializeField]    TextMeshProUGUI     m_money_text = null;
		[SerializeField]    TextMeshProUGUI     m_fans_text = null;
		[SerializeField]    GameObject          m_momentum_display = null;

		[SerializeField]    TextMeshProUGUI     m_momentum_subtitle = null;

		[SerializeField]    Animator            m_momentum_animator = null;
		#endregion


		#region Animator States/Params
		const string    MOMENTUM_TRANISTION_ON  	= "TransitionOn";
		const string    MOMENTUM_FADEIN  			= "FadeIn";
		const string    MOMENTUM_PULSE          	= "Pulse";

		const string    MOMENTUM_PRESENT_SUBTITLE  	= "Your Team Has";
		const string    MOMENTUM_NORMAL_SUBTITLE  	= "+10% Speed Boost";
		#endregion


		#region Animator Info
		const bool      LOOPS           = true;
		const bool      DOES_NOT_LOOP   = false;

		const bool      ALLOWS_SKIPPING = true;
		const bool      NO_SKIP         = false;
		#endregion

		#region Data
		private bool    m_has_momentum  = false;
		/// <summary>
		/// -1 means no value has been set yet, so a count-up before SetData starts from 0.
		/// </summary>
		private long   	m_money         = -1;
		private long   	m_fans          = -1;
		#endregion

		#region Anim Helpers
		private const float     COUNT_WAIT_TIME = 0.02f;

		private const bool  	IS_NOT_LOOPING = false;

		private DORNEMEXAnimationSystem  m_anim_system = new DORNEMEXAnimationSystem();
		#endregion


		#region Data Setting
        
        private void set_data(int season_count, long money, long fans, bool has_momentum)
        {
            m_fans          = fans;
			m_money         = money;
			m_has_momentum  = has_momentum;

			// "N0" gives a whole number with the current culture's group separators, for example
			// 1234567 as 1,234,567 in en-US.
			m_money_text.text 	= money.ToString("N0");
			m_fans_text.text 	= fans.ToString("N0");

			m_momentum_display.SetActive(m_has_momentum);

			// A display that already has momentum gets the normal subtitle and the looping pulse
			// without the gain transition.
			if (m_has_momentum)
			{
				m_momentum_subtitle.text = MOMENTUM_NORMAL_SUBTITLE;
				m_anim_system.PlayDecoration( PulseAnimation() );
			}
        }

		public void SetData(int season_count, long money, long fans, bool has_momentum)
        {
            set_data(season_count, money, fans, has_momentum);
        }

		public void SetData(StatusBarDisplayInfo display_info)
		{
		    set_data( display_info.seasonCount, display_info.moneyCount, display_info.fanCount, display_info.hasMomentum);
		}

		public struct StatusBarDisplayInfo
		{
		    public long fanCount;
		    public long moneyCount;
		    public int seasonCount;
		    public bool hasMomentum;

		    public StatusBarDisplayInfo(long fan_count, long money_count, int season_count, bool has_momentum)
		    {
		        fanCount    = fan_count;
		        moneyCount  = money_count;
		        seasonCount = season_count;
		        hasMomentum = has_momentum;
		    }
		}
		#endregion


		#region Edit Values
		public IAnimatable UpdateMoney(long new_money)
		{

			List<IAnimatableSequenceBlock>    sequence_pieces = new List<IAnimatableSequenceBlock>();

			// Each step comes from CalculateIncreaseValue and always lands exactly on new_money.
			// With m_money 99 and new_money 250 the loop shows 100, 110, 120, 130, 140, 150, 250.
			// If new_money is not above m_money, the sequence is empty. The starting point is
			// m_money as last stored by set_data.
			for (long i = (m_money + 1); i <= new_money; i += CalculateIncreaseValue(i, new_money))
			{
				// Copied into a per-iteration local so each queued action writes its own value; a
				// for-loop variable is shared, so capturing i would make every action see its
				// final value.
				string      i_string        = i.ToString("N0");
				bool        is_done         = i == new_money;

				// The final step gets a different sound and passes false as the second argument,
				// while earlier steps pass true.
				sequence_pieces.Add( new DORNEMEXAnimSequenceSound((is_done ? UISound.Uh_Oh_001 : UISound.Cosmetic_Scanner_Pulse_001), is_done == false) );
				sequence_pieces.Add( new DORNEMEXAnimSequenceAction( () => updateMoneyText(new UpdateTextParams(m_money_text, i_string)) ) );
				sequence_pieces.Add( new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME) );
			}

			return new DORNEMEXAnimSequence( sequence_pieces, IS_NOT_LOOPING );
		}

		public IAnimatable UpdateFans(long new_fans)
		{
		 	List<IAnimatableSequenceBlock>    sequence_pieces = new List<IAnimatableSequenceBlock>();

			for (long i = (m_fans + 1); i <= new_fans; i += CalculateIncreaseValue(i, new_fans))
			{
				string      i_string        = i.ToString("N0");
				bool        is_done         = i == new_fans;

				sequence_pieces.Add( new DORNEMEXAnimSequenceSound((is_done ? UISound.Uh_Oh_001 : UISound.Cosmetic_Scanner_Pulse_001), is_done == false) );
				// Writes the fans label; updateMoneyText sets whichever label it is passed.
				sequence_pieces.Add( new DORNEMEXAnimSequenceAction( () => updateMoneyText(new UpdateTextParams(m_fans_text, i_string)) ) );
				sequence_pieces.Add( new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME) );
			}

			return new DORNEMEXAnimSequence( sequence_pieces, IS_NOT_LOOPING );
		}
		#endregion


		#region Helpers
		void updateMoneyText(UpdateTextParams text_params)
		{
			text_params.txt.text = text_params.txtVal;
		}
		
		/// <summary>
		/// Returns the power of ten at the lowest decimal digit where current and target differ, so
		/// the count runs through the ones first, then the tens, and so on. Because current matches
		/// target below that digit, the gap is a multiple of the step, so adding the step never
		/// overshoots. For 150 and 250 the ones and tens match and the hundreds differ, which gives
		/// 100. Once the values are equal, the largest step ends the caller's loop.
		/// </summary>
		long CalculateIncreaseValue(long current, long target)
		{
			if ((current % 10)           != (target % 10))           { return 1; }
			if ((current % 100)          != (target % 100))          { return 10; }
			if ((current % 1000)         != (target % 1000))         { return 100; }
			if ((current % 10000)        != (target % 10000))        { return 1000; }
			if ((current % 100000)       != (target % 100000))       { return 10000; }
			if ((current % 1000000)      != (target % 1000000))      { return 100000; }
			if ((current % 10000000)     != (target % 10000000))     { return 1000000; }
			if ((current % 100000000)    != (target % 100000000))    { return 10000000; }

			return 100000000;
		}


		private class UpdateTextParams
		{
		    public TextMeshProUGUI     txt;
		    public string              txtVal;

		    public UpdateTextParams(TextMeshProUGUI t, string txt_val)
		    {
		        txt      = t;
		        txtVal   = txt_val;
		    }
		}
		#endregion


		#region Momentum Animations
		public IAnimatable PulseAnimation()
		{
		    return new DORNEMEXAnimator(m_momentum_animator, MOMENTUM_PULSE, LOOPS);
		}

		public IEnumerator Anim_GainedMomentum()
		{
			m_momentum_subtitle.text = MOMENTUM_PRESENT_SUBTITLE;
			m_momentum_display.SetActive(true);

			DORNEMEXAnimator   transition_animation	= new DORNEMEXAnimator(m_momentum_animator, MOMENTUM_TRANISTION_ON, DOES_NOT_LOOP);
			DORNEMEXAnimator   fadein_animation      = new DORNEMEXAnimator(m_momentum_animator, MOMENTUM_FADEIN, DOES_NOT_LOOP);
			// Moved last among its siblings so the transition draws above them, then moved first
			// for the fade once the transition finishes.
			this.transform.SetAsLastSibling();

			// The opening transition can be skipped; the fade after it cannot.
			yield return m_anim_system.PlayTransition( transition_animation, ALLOWS_SKIPPING );

			this.transform.SetAsFirstSibling();

			yield return m_anim_system.PlayTransition( fadein_animation, NO_SKIP );

			m_momentum_subtitle.text = MOMENTUM_NORMAL_SUBTITLE;

			m_anim_system.PlayDecoration( PulseAnimation() );
			// Set only after the full sequence, so it stays false while the transition and fade
			// play.
			m_has_momentum = true;
		}
		#endregion
    }
}
