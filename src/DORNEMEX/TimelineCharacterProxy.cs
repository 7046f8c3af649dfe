/*
 * Timeline proxy that spawns a cast member under its own transform, either a driver character or a
 * copy of a named prerace object. It dresses the cast member in the player car's uniform texture
 * and binds it to the timeline's animation and activation tracks. restart is the shared path: it
 * destroys and unbinds the current object, re-finds bound tracks, then recreates. Initialize,
 * Refresh and PostSave all run restart. PreSave and PrepForDestruction tear the object down.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using DORNEMEX.Utility;
using DORNEMEX.VictorySequenceManager;
using Overlay;
using CharMan = DORNEMEX.CharacterManager.CharacterManager;

namespace DORNEMEX
{
	public class TimelineCharacterProxy : BaseTimelineTargetProxy
	{
		/// <summary>
		/// Viewport used both to pick the car and to create the driver character.
		/// </summary>
		private const int VIEWPORT_IDX = 0;
		private const string NONE = "None";
		private GameObject m_cast_member_object;

		[SerializeField]
		private string m_cast_member_name = NONE;

		[SerializeField,HideInInspector]
		private string m_base_name = string.Empty;

		private void create_cast_member()
		{
			// The label is rebuilt before the NONE check, e.g. "Intro [Driver]".
			name = string.Format("{0} [{1}]", m_base_name, m_cast_member_name);

			if (m_cast_member_name == NONE)
			{
				return;
			}

			// Exact, case-sensitive match; any other name is looked up among the prerace objects'
			// children.
			if (m_cast_member_name == "Driver")
			{
				create_driver();
			}
			else
			{
				create_from_prerace_objects ();
			}

			// Creation yields nothing in spectator mode or when no child matches, so no uniform or
			// binding is applied.
			if (m_cast_member_object == null)
			{
				return;
			}

			// Apply car uniform.
			JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
			int car_idx = gm.GetPlayerCarOrAnyCar(VIEWPORT_IDX);
			CarEntry car_entry = CarList.GetGlobal()[car_idx];
			CarAppearanceId ca_id = car_entry.passport.appearance_id;
			ICarAppearance car_appearance = CarAppearanceManager.GetCarAppearance(ca_id);
			Texture uniform_texture = car_appearance.uniform;
			// The swap runs only when the appearance has a uniform; an existing TextureSwapper is
			// reused, otherwise one is added, and the "L_Body" slot is set.
			if (uniform_texture != null)
			{
				TextureSwapper txs = m_cast_member_object.GetComponent<TextureSwapper>();
				if (txs == null)
				{
					txs = m_cast_member_object.AddComponent<TextureSwapper>();
				}

				string uniform_name = "L_Body";
				txs.SetTexture(uniform_name, uniform_texture);
			}

			// hang the driver under the relevant node.
			m_cast_member_object.transform.SetParent(transform, false);
			// The Animator may be on a child; if none exists one is added to the root. The
			// animation track binds to the Animator's object and the activation track to the root.
			Animator anim = m_cast_member_object.GetComponentInChildren<Animator>();
			if (anim == null)
			{
				anim = m_cast_member_object.AddComponent<Animator>();
			}

			if (anim != null)
			{
				bind_object_to_timeline<UnityEngine.Timeline.AnimationTrack>(anim.gameObject);
				bind_object_to_timeline<UnityEngine.Timeline.ActivationTrack>(m_cast_member_object);
			}
		}

		private void create_driver()
		{
			JalvoTixMaster gm = JalvoTixMaster.GetGlobal();

			if (gm.IsSpectatorMode())
			{
				return;
			}

			// Create the driver.
			CharacterManager.ICharacterInstance driver_base_object = CharacterManager.CharacterManager.CreateCharacter(CharacterManager.CharacterType.CT_ANIM, VIEWPORT_IDX);
			m_cast_member_object = driver_base_object.GetGameObject();
		}

		private void create_from_prerace_objects()
		{
			Transform tform = VictorySequenceManager.VictorySequenceManager.GetPreraceObjects().transform;
			// Only the first child whose name equals the cast member name is instantiated.
			for (int i = 0; i < tform.childCount; ++i)
			{
				GameObject child = tform.GetChild(i).gameObject;
				if (child.name != m_cast_member_name)
				{
					continue;
				}

				m_cast_member_object = Instantiate(child);
				break;
			}

			if (m_cast_member_object == null)
			{
				Log.Error("Could not find a character named " + m_cast_member_name);
			}
		}

		private void destroy_cast_member()
		{
			// Tracks are unbound even when no object exists.
			unbind_tracks_in_timeline<UnityEngine.Timeline.AnimationTrack>();
			unbind_tracks_in_timeline<UnityEngine.Timeline.ActivationTrack>();

			if (m_cast_member_object == null)
			{
				return;
			}

			// Removes the object at once, so restart can create its replacement in the same call.
			DestroyImmediate(m_cast_member_object);
			m_cast_member_object = null;
		}

		private void restart()
		{
			destroy_cast_member();
			find_bound_tracks();

			// With NONE nothing is created and the label is not rebuilt here.
			if (m_cast_member_name == NONE)
			{
				return;
			}

			create_cast_member();
		}

		// BaseTimelineTargetProxy API
		public override TrackTypeFlags GetRequiredTracks()
		{
			return TrackTypeFlags.ACTIVATION | TrackTypeFlags.ANIMATION;
		}

		public override void Initialize()
		{
			restart();
		}

		public override void PrepForDestruction()
		{
			destroy_cast_member();
		}

		public override void SetName(string n)
		{
			m_base_name = n;
			base.SetName(n);
		}

		public override void Refresh()
		{
			restart();
		}

		public override void PreSave()
		{
			// Unbinds every TrackAsset type, wider than the two track types destroy_cast_member
			// unbinds.
			unbind_tracks_in_timeline<UnityEngine.Timeline.TrackAsset>();
			destroy_cast_member();
		}

		public override void PostSave()
		{
			restart();
		}
	}
}
