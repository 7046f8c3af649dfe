/*
 * Draws a floating label over one car: its race place beside a position arrow, optional status
 * icons and the driver's surname in a rounded box, following the car on screen. Owners call
 * DoHatForCar each frame, and update_hat then resolves fades, projects the car's position to the
 * screen, re-lays out geometry only when the car or its place changes, and records draw calls into
 * a command buffer. on_camera_change keeps that buffer attached to the viewport 0 camera. Icons
 * and box share one dynamic mesh of 32 vertices and six submeshes, while TextMeshPro components
 * carry the text. The single alpha in m_alpha fades text and mesh together.
 */
using UnityEngine;

using UnityEngine.UI;

using TMPro;

using RaceCameras;

using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;

public class CarHat : MonoBehaviour
{
	/// <summary>
	/// FADE fades between cars and with distance; ON_OFF switches cars at once and shows the hat at
	/// full opacity.
	/// </summary>
	public enum MODE
	{
		FADE,
		ON_OFF
	}

	// Configurables.
	private const bool ENABLE_CAR_HATS = true;
	/// <summary>
	/// Only camera changes reported for this viewport move the command buffer.
	/// </summary>
	private const int VIEWPORT_IDX = 0;
	private const float VISIBLE_DISTANCE_MAX = 50.0f;
	private const float FADE_DURATION = 0.5f;
	/// <summary>
	/// With a 0.5 second duration this is 2 alpha per second, so a full fade at 60 frames per
	/// second takes about 30 frames.
	/// </summary>
	private const float FADE_ALPHA_PER_SECOND = 1.0f / FADE_DURATION;

	// Mesh geometry organization.
	private const int MAX_ICON_COUNT = 5;
	/// <summary>
	/// Five icon quads of 4 vertices (20) plus the name box as three columns of 4 (12) give 32
	/// vertices; each index below is the first vertex of its block, so the box starts at vertex 20.
	/// </summary>
	private const int VERTEX_COUNT = MAX_ICON_COUNT * 4 + 3 * 4;
	private const int ICON_RIVAL_VERT_INDEX = 0;
	private const int ICON_FRIEND_VERT_INDEX = ICON_RIVAL_VERT_INDEX + 4;
	private const int ICON_HOT_VERT_INDEX = ICON_FRIEND_VERT_INDEX + 4;
	private const int ICON_COLD_VERT_INDEX = ICON_HOT_VERT_INDEX + 4;
	private const int ICON_DRIVER_POS_INDEX = ICON_COLD_VERT_INDEX + 4;
	private const int DRIVER_NAME_BOX_INDEX = ICON_DRIVER_POS_INDEX + 4;

	[SerializeField]
	private MODE m_mode;

	[SerializeField]
	private Canvas m_canvas;

	[SerializeField]
	private InGameScreenScaler m_screen_scaler;

	[SerializeField]
	private Material m_hat_material;

	[SerializeField]
	private float m_world_space_y_offset;

	[SerializeField]
	private Texture m_driver_name_box_tex;

	/// <summary>
	/// Per-frame projection result; a race_pos of zero or below marks it invalid, which
	/// CreateInvalid produces with -1.
	/// </summary>
	private struct HatPos
	{
		public Vector3 screen_pos;
		public int race_pos;
		public float distance_alpha;

		public bool IsValid()
		{
			return race_pos > 0;
		}

		public static HatPos CreateInvalid()
		{
			var hp = new HatPos();
			hp.race_pos = -1;
			return hp;
		}
	}

	[System.Serializable]
	private struct CarData
	{
		public int car_idx;
		public string driver_name;

		public bool is_rival;
		public bool is_friend;
		public bool is_hot;
		public bool is_cold;
	}

	[System.Serializable]
	private struct Icon
	{
		public Texture2D texture;
		public Rect bounds;
	}

	[SerializeField]
	private Icon m_driver_pos_arrow_icon;

	[SerializeField]
	private Icon m_rival_icon;

	[SerializeField]
	private Icon m_friend_icon;

	[SerializeField]
	private Icon m_hot_icon;

	[SerializeField]
	private Icon m_cold_icon;

	[SerializeField]
	private Color m_driver_name_box_color;

	[SerializeField]
	private float m_driver_name_box_corner_size;

	[SerializeField]
	private float m_descender_height;

	[SerializeField]
	private Vector2 m_icon_size;

	[SerializeField]
	private Vector2 m_driver_name_margins;

	[SerializeField]
	private float m_icon_margin;

	[SerializeField]
	private TextMeshProUGUI m_driver_name_text;

	[SerializeField]
	private TextMeshProUGUI m_driver_pos_text;

	private Color m_driver_name_text_color;
	private Color m_driver_pos_text_color;

	private RectTransform m_hat_xform;
	private RectTransform m_driver_pos_text_xform;
	private RectTransform m_driver_name_text_xform;

	private Camera m_camera;
	private UnityEngine.Rendering.CommandBuffer m_cmds;
	/// <summary>
	/// Car the hat currently shows, with car_idx -1 meaning none; while a FADE-mode switch is
	/// fading out this still holds the old car.
	/// </summary>
	private CarData m_car_data;
	/// <summary>
	/// Last place written to the position text, so SetText and relayout run only when the place
	/// changes.
	/// </summary>
	private int m_prev_race_pos = -1;
	private Vector2 m_screen_pos;
	/// <summary>
	/// Current opacity from 0 to 1, written only through set_hat_alpha; mesh drawing is skipped
	/// while it is 0.
	/// </summary>
	private float m_alpha;
	/// <summary>
	/// True from a car switch in FADE mode until alpha reaches the distance-based target.
	/// </summary>
	private bool m_fading_in;
	private bool m_hide_spectator_ui;

	// Mesh data.
	private Mesh m_mesh;
	/// <summary>
	/// CPU copy of vertex positions; layout_hat rewrites parts of it and re-uploads the whole
	/// array.
	/// </summary>
	private Vector3[] m_positions;
	/// <summary>
	/// One property block per submesh, so each draw carries its own texture and alpha-scaled color
	/// while all share one material.
	/// </summary>
	MaterialPropertyBlock m_driver_name_box_pblock;
	MaterialPropertyBlock m_driver_pos_arrow_pblock;
	MaterialPropertyBlock m_rival_icon_pblock;
	MaterialPropertyBlock m_friend_icon_pblock;
	MaterialPropertyBlock m_hot_icon_pblock;
	MaterialPropertyBlock m_cold_icon_pblock;
	private static readonly int COLOR_ID = Shader.PropertyToID("_Color");

	public MODE GetMode()
	{
		return m_mode;
	}

	/// <summary>
	/// Setting car_idx to -1 makes the next valid car count as a change, so its data and layout are
	/// rebuilt; clearing the buffer stops drawing at once.
	/// </summary>
	public void ResetHat()
	{
		m_car_data = calculate_car_data(-1, false);
		set_hat_alpha(0);
		m_cmds.Clear();
	}

	public void DoHatForCar(int car_idx)
	{
		// True when both the requested and the shown car are negative, so there is nothing to show
		// or fade out. A negative request with a car still shown goes to update_hat so FADE mode
		// can fade it out first.
		bool hide_spectator_ui = ((car_idx < 0) && (m_car_data.car_idx < 0));

		bool hat_enabled = ENABLE_CAR_HATS;
		hat_enabled &= GSProxy.playerState.GetSettingsData().carHats != Settings.CarHatSetting.OFF;

		if (hide_spectator_ui || !hat_enabled || m_hide_spectator_ui)
		{
			ResetHat();
		}
		else
		{
			update_hat(car_idx);
		}
	}

	/// <summary>
	/// Moves the single command buffer from the previous camera to the new one, so the hat is drawn
	/// after image effects of whichever camera renders viewport 0; m_camera is what
	/// calculate_hat_pos projects through.
	/// </summary>
	private void on_camera_change(int viewport, Camera old_cam, Camera new_cam)
	{
		if (RaceCameraPackage.Instance.GetMode() != RaceCameraPackage.CameraMode.SINGLE)
		{
			// Don't react to camera change when split screen.
			return;
		}

		if (viewport != VIEWPORT_IDX)
		{
			return;
		}

		// Unity's implicit bool on Camera treats null or destroyed cameras as false, which lets
		// Awake pass null as the old camera.
		if (old_cam)
		{
			old_cam.RemoveCommandBuffer(UnityEngine.Rendering.CameraEvent.AfterImageEffects, m_cmds);
		}

		if (new_cam)
		{
			new_cam.AddCommandBuffer(UnityEngine.Rendering.CameraEvent.AfterImageEffects, m_cmds);
		}

		m_camera = new_cam;
	}

	/// <summary>
	/// Writes one vertical column of four vertices, top to bottom: top edge, below the top corner,
	/// above the bottom corner, bottom edge. With bottom 0, height 40 and border 8 the y values are
	/// 40, 32, 8, 0.
	/// </summary>
	private static void populate_pos_column(Vector3[] pos, int base_vertex, float x, float bottom, float height, float border)
	{
		pos[base_vertex + 0] = new Vector3(x, bottom + height, 0);
		pos[base_vertex + 1] = new Vector3(x, bottom + height - border, 0);
		pos[base_vertex + 2] = new Vector3(x, bottom + border, 0);
		pos[base_vertex + 3] = new Vector3(x, bottom, 0);
	}

	/// <summary>
	/// Vertex order is top-left, bottom-left, top-right, bottom-right, matching the two triangles
	/// set_mesh_indices builds for each icon and the UV order in populate_uvs_for_icon.
	/// </summary>
	private static void place_square_submesh(Vector3[] pos, int base_vertex, float x, float y, Vector2 size)
	{
		float width = size.x;
		float height = size.y;

		pos[base_vertex + 0] = new Vector3(x, y + height, 0);
		pos[base_vertex + 1] = new Vector3(x, y, 0);
		pos[base_vertex + 2] = new Vector3(x + width, y + height, 0);
		pos[base_vertex + 3] = new Vector3(x + width, y, 0);
	}

	/// <summary>
	/// Same row order as populate_pos_column, so v runs 1, 1 - v_border, v_border, 0 and the corner
	/// rows map to the texture's corner strips.
	/// </summary>
	private static void populate_uv_column(Vector2[] uvs, int base_vertex, float u, float v_border)
	{
		uvs[base_vertex + 0] = new Vector2(u, 1);
		uvs[base_vertex + 1] = new Vector2(u, 1 - v_border);
		uvs[base_vertex + 2] = new Vector2(u, v_border);
		uvs[base_vertex + 3] = new Vector2(u, 0);
	}

	/// <summary>
	/// Converts the icon's pixel rectangle into normalized UVs, so several icons can share one
	/// atlas texture. For a 256-pixel-wide texture with bounds from x 64 to 128, u runs from 0.25
	/// to 0.5.
	/// </summary>
	private void populate_uvs_for_icon(Vector2[] uvs, int base_vertex, Icon icon)
	{
		float width = icon.texture.width;
		float height = icon.texture.height;

		var u1 = icon.bounds.xMin / width;
		var u2 = icon.bounds.xMax / width;
		var v1 = icon.bounds.yMin / height;
		var v2 = icon.bounds.yMax / height;

		uvs[base_vertex + 0] = new Vector2(u1, v2);
		uvs[base_vertex + 1] = new Vector2(u1, v1);
		uvs[base_vertex + 2] = new Vector2(u2, v2);
		uvs[base_vertex + 3] = new Vector2(u2, v1);
	}

	private void set_mesh_uvs(Mesh mesh, float u_border, float v_border)
	{
		var uvs = new Vector2[VERTEX_COUNT];

		// Icon UVs.
		populate_uvs_for_icon(uvs, ICON_RIVAL_VERT_INDEX, m_rival_icon);
		populate_uvs_for_icon(uvs, ICON_FRIEND_VERT_INDEX, m_friend_icon);
		populate_uvs_for_icon(uvs, ICON_HOT_VERT_INDEX, m_hot_icon);
		populate_uvs_for_icon(uvs, ICON_COLD_VERT_INDEX, m_cold_icon);
		populate_uvs_for_icon(uvs, ICON_DRIVER_POS_INDEX, m_driver_pos_arrow_icon);

		// Box UVs.
		populate_uv_column(uvs, DRIVER_NAME_BOX_INDEX + 0, u_border, v_border);
		populate_uv_column(uvs, DRIVER_NAME_BOX_INDEX + 4, 1 - u_border, v_border);
		populate_uv_column(uvs, DRIVER_NAME_BOX_INDEX + 8, 1, v_border);

		mesh.uv = uvs;
	}

	/// <summary>
	/// Builds two triangles per cell of the box grid. Here y picks a pair of adjacent columns and x
	/// a strip between adjacent rows; with columns 4 vertices apart, cell (0,0) uses v, v+1, v+4
	/// and v+1, v+5, v+4. i advances 6 per cell, filling 36 indices.
	/// </summary>
	private static void populate_grid_submesh_indices(int[] indices, int base_vert)
	{
		for (int y = 0; y < 2; ++y)
		{
			for (int x = 0; x < 3; ++x)
			{
				int i = 18 * y + 6 * x;
				int v = base_vert + 4 * y + x;

				indices[i + 0] = v + 0;
				indices[i + 1] = v + 1;
				indices[i + 2] = v + 4;
				indices[i + 3] = v + 0 + 1;
				indices[i + 4] = v + 4 + 1;
				indices[i + 5] = v + 4 + 0;
			}
		}
	}

	private static void set_mesh_indices(Mesh mesh)
	{
		const int DRIVER_NAME_BOX_SUBMESH_INDEX = 0;
		// 2 column gaps times 3 row strips times 2 triangles times 3 indices.
		int[] box_indices = new int[2 * 3 * 2 * 3];

		populate_grid_submesh_indices(box_indices, DRIVER_NAME_BOX_INDEX);

		mesh.SetTriangles(box_indices, DRIVER_NAME_BOX_SUBMESH_INDEX, false);

		int[] since_and_different_team = new int[1 * 2 * 3];

		// Icon i becomes submesh i + 1 using vertices 4i to 4i + 3: rival 1, friend 2, hot 3, cold
		// 4 and the position arrow 5, the same submesh numbers update_hat draws with.
		for (int icon_idx = 0; icon_idx < MAX_ICON_COUNT; ++icon_idx)
		{
			var submesh_idx = icon_idx + 1;
			var base_vert = 4 * icon_idx;

			// Triangles (0, 1, 2) and (1, 3, 2) cover the quad laid out by place_square_submesh.
			since_and_different_team[0] = base_vert + 0;
			since_and_different_team[1] = base_vert + 0 + 1;
			since_and_different_team[2] = base_vert + 0 + 2;
			since_and_different_team[3] = base_vert + 0 + 1;
			since_and_different_team[4] = base_vert + 0 + 1 + 2;
			since_and_different_team[5] = base_vert + 0 + 0 + 2;

			mesh.SetTriangles(since_and_different_team, submesh_idx, false);
		}
	}

	void Awake()
	{
		// Allocate graphics command buffers.
		m_cmds = new UnityEngine.Rendering.CommandBuffer();
		m_cmds.name = "Draw CarHats";

		// Each block binds its texture to _MainTex so the one material can draw the box and every
		// icon.
		var color_id = Shader.PropertyToID("_MainTex");

		m_driver_name_box_pblock = new MaterialPropertyBlock();
		m_driver_name_box_pblock.SetTexture(color_id, m_driver_name_box_tex);

		m_driver_pos_arrow_pblock = new MaterialPropertyBlock();
		m_driver_pos_arrow_pblock.SetTexture(color_id, m_driver_pos_arrow_icon.texture);

		m_rival_icon_pblock = new MaterialPropertyBlock();
		m_rival_icon_pblock.SetTexture(color_id, m_rival_icon.texture);

		m_friend_icon_pblock = new MaterialPropertyBlock();
		m_friend_icon_pblock.SetTexture(color_id, m_friend_icon.texture);

		m_hot_icon_pblock = new MaterialPropertyBlock();
		m_hot_icon_pblock.SetTexture(color_id, m_hot_icon.texture);

		m_cold_icon_pblock = new MaterialPropertyBlock();
		m_cold_icon_pblock.SetTexture(color_id, m_cold_icon.texture);

		// Initialize geometry.
		m_mesh = new Mesh();

		const int SUBMESH_COUNT = 6;

		m_mesh.subMeshCount = SUBMESH_COUNT;

		m_mesh.MarkDynamic();

		// Assigning the zeroed positions first gives the mesh its 32 vertices, which Unity
		// requires before UVs of that length and triangle indices into them can be set.
		m_positions = new Vector3[VERTEX_COUNT];

		m_mesh.vertices = m_positions;

		// Corner size is in texture pixels; dividing by the texture size gives the UV border, e.g.
		// 8 pixels on a 64-pixel texture is 0.125.
		var u = m_driver_name_box_corner_size / m_driver_name_box_tex.width;
		var v = m_driver_name_box_corner_size / m_driver_name_box_tex.height;

		set_mesh_uvs(m_mesh, u, v);

		set_mesh_indices(m_mesh);

		// Store components.
		m_hat_xform = GetComponent<RectTransform>();

		m_driver_pos_text_xform = m_driver_pos_text.GetComponent<RectTransform>();

		m_driver_name_text_xform = m_driver_name_text.GetComponent<RectTransform>();

		// Store colors.
		m_driver_pos_text_color = m_driver_pos_text.color;

		m_driver_name_text_color = m_driver_name_text.color;

		// Listen to camera change events.
		RaceCameraPackage.Instance.CameraObjectChangedEvent += on_camera_change;

		// Attaches the buffer to whatever camera viewport 0 already has, since the handler missed
		// any change made before it was subscribed.
		on_camera_change(VIEWPORT_IDX, null, RaceCameraPackage.Instance.GetCamera(VIEWPORT_IDX));

		// Reset the hat at startup.
		ResetHat();

		// Hide spectator UI in full on mode.
		m_hide_spectator_ui = DORNEMEX.PlatformProxy.platformFeatures.GetCommandLineParams().ShouldHideSpectatorUI();
	}

	private void OnDisable()
	{
		ResetHat();
	}

	void OnDestroy()
	{
		Destroy(m_mesh);
	}

	/// <summary>
	/// Only the text is faded here; the mesh picks up m_alpha when update_hat records its draws.
	/// </summary>
	private void set_hat_alpha(float alpha)
	{
		m_alpha = alpha;

		var driver_pos_color = m_driver_pos_text_color;
		var driver_name_color = m_driver_name_text_color;

		driver_pos_color.a *= alpha;
		driver_name_color.a *= alpha;

		m_driver_pos_text.color = driver_pos_color;
		m_driver_name_text.color = driver_name_color;
	}

	/// <summary>
	/// With check_icons false or car_idx negative, all four flags stay false, so layout_hat places
	/// only the position arrow. A null career progress leaves rival and friend false while hot and
	/// cold still come from the race story effects.
	/// </summary>
	private static CarData calculate_car_data(int car_idx, bool check_icons)
	{
		CarData car_data = new CarData();

		car_data.car_idx = car_idx;

		if (car_idx < 0)
		{
			return car_data;
		}

		// Store name.
		var car = CarList.GetGlobal()[car_idx];
		var persona_id = car.passport.persona_id;
		var persona = GSProxy.gameState.GetGameDataProvider().personaList.GetById(persona_id);

		car_data.driver_name = persona.lastName;

		if (check_icons)
		{
			// Store career achievement info.
			var career_progress = GSProxy.gameState.GetCareerProgress();

			if (career_progress != null)
			{
				car_data.is_rival = career_progress.IsRival(persona_id);
				car_data.is_friend = career_progress.IsFriend(persona_id);
			}

			RaceStoryManager rsm = BaseSingleton<RaceStoryManager>.Instance;

			car_data.is_hot = rsm.CarHasEffect(car_idx, RaceStoryEffect.FAST_CAR);
			car_data.is_cold = rsm.CarHasEffect(car_idx, RaceStoryEffect.SLOW_CAR);
		}

		return car_data;
	}

	/// <summary>
	/// Any NaN component makes the point unusable for placing the hat.
	/// </summary>
	private static bool is_valid_screen_point(Vector3 screen_point)
	{
		return !float.IsNaN(screen_point.x) && !float.IsNaN(screen_point.y) && !float.IsNaN(screen_point.z);
	}

	private HatPos calculate_hat_pos(Camera cam, int car_idx)
	{
		var physics_provider = DORNEMEXPhysXProvider.GetGlobal();
		var car_packet = physics_provider.GetCarPacket(car_idx);
		// The offset lifts the anchor above the car's origin along world up.
		var world_pos = physics_provider.GetCarTransform(car_idx).position + m_world_space_y_offset * Vector3.up;
		var screen_point = cam.WorldToScreenPoint(world_pos);

		if (!is_valid_screen_point(screen_point))
		{
			return HatPos.CreateInvalid();
		}

		// Full opacity at 5 units from the camera, none at 50: a car 27.5 units away gets 0.5. A
		// negative z means the car is behind the camera, which forces 0.
		var distance_alpha = Mathf.InverseLerp(VISIBLE_DISTANCE_MAX, 5, screen_point.z);
		distance_alpha = (screen_point.z < 0) ? 0 : Mathf.Clamp01(distance_alpha);

		HatPos hp;

		// place comes from the physics packet; a value of 0 or below makes IsValid fail and hides
		// the hat.
		hp.race_pos = car_packet.place;
		hp.distance_alpha = distance_alpha;
		hp.screen_pos = screen_point;

		return hp;
	}

	/// <summary>
	/// Lays out in canvas units centered on the hat anchor: a row of icon quads ending with the
	/// position arrow, then the name box to their right. Example: icon size 20, margin 4, rival and
	/// hot set give 3 icons and a row 68 wide; a 100-wide name with x margins 10 gives a 120-wide
	/// box; the hat is 188 wide, so the row spans -94 to -26 and the box -26 to 94.
	/// </summary>
	private void layout_hat()
	{
		var pos_text_width = m_driver_pos_text.preferredWidth;
		var pos_text_height = m_driver_pos_text.preferredHeight;

		var name_text_width = m_driver_name_text.preferredWidth;
		var name_text_height = m_driver_name_text.preferredHeight;

		// Starts at 1 for the position arrow, which is always placed.
		int icon_count = 1;

		if (m_car_data.is_rival) ++icon_count;
		if (m_car_data.is_friend) ++icon_count;
		if (m_car_data.is_hot) ++icon_count;
		if (m_car_data.is_cold) ++icon_count;

		var box_height = name_text_height + 2 * m_driver_name_margins.y;
		var box_width = name_text_width + 2 * m_driver_name_margins.x;

		var sprite_row_width = icon_count * m_icon_size.x + (icon_count - 1) * m_icon_margin;
		var hat_width = sprite_row_width + box_width;

		// Pivot around middle rather than edge.
		var pivot_ofs = 0.5f * hat_width;
		var pivot_u = -pivot_ofs;

		// From here sprite_row_width is the x where the icon row ends and the box begins, -26 in
		// the example.
		sprite_row_width -= pivot_ofs;

		var text_y = m_descender_height + 0.5f * m_icon_size.y;

		// The place text is centered on the arrow, the last icon slot: -36 in the example; the
		// name is centered in the box at 34.
		var pos_text_x = sprite_row_width - 0.5f * m_icon_size.x;
		var pos_text_y = text_y;

		var name_text_x = sprite_row_width + 0.5f * box_width;
		var name_text_y = text_y;

		m_driver_pos_text_xform.localPosition = new Vector3(pos_text_x, pos_text_y, 0);
		m_driver_name_text_xform.localPosition = new Vector3(name_text_x, name_text_y, 0);

		var box_bottom = text_y - 0.5f * box_height;
		var box_border = m_driver_name_box_corner_size;

		// Box.
		populate_pos_column(m_positions, DRIVER_NAME_BOX_INDEX + 0, sprite_row_width, box_bottom, box_height, box_border);
		// Right columns sit one corner width inside the box's right edge and at that edge; the
		// left column sits at the row's end.
		populate_pos_column(m_positions, DRIVER_NAME_BOX_INDEX + 4, pivot_ofs - box_border, box_bottom, box_height, box_border);
		populate_pos_column(m_positions, DRIVER_NAME_BOX_INDEX + 8, pivot_ofs, box_bottom, box_height, box_border);

		// Icons.
		var icon_u = pivot_u;
		var icon_y = text_y - 0.5f * m_icon_size.y;

		var icon_stride = m_icon_size.x + m_icon_margin;

		// Icons pack left to right in a fixed order; quads for unset flags are not moved, and
		// update_hat checks the same flags and does not draw them.
		if (m_car_data.is_rival)
		{
			place_square_submesh(m_positions, ICON_RIVAL_VERT_INDEX, icon_u, icon_y, m_icon_size);
			icon_u += icon_stride;
		}

		if (m_car_data.is_friend)
		{
			place_square_submesh(m_positions, ICON_FRIEND_VERT_INDEX, icon_u, icon_y, m_icon_size);
			icon_u += icon_stride;
		}

		if (m_car_data.is_hot)
		{
			place_square_submesh(m_positions, ICON_HOT_VERT_INDEX, icon_u, icon_y, m_icon_size);
			icon_u += icon_stride;
		}

		if (m_car_data.is_cold)
		{
			place_square_submesh(m_positions, ICON_COLD_VERT_INDEX, icon_u, icon_y, m_icon_size);
			icon_u += icon_stride;
		}

		// The arrow quad reaches down by the descender height, keeping its top level with the
		// other icons.
		var driver_pos_icon_size = m_icon_size;
		driver_pos_icon_size.y += m_descender_height;
		icon_y -= m_descender_height;

		place_square_submesh(m_positions, ICON_DRIVER_POS_INDEX, icon_u, icon_y, driver_pos_icon_size);

		// Apply change.
		m_mesh.vertices = m_positions;
		m_mesh.UploadMeshData(false);
	}

	/// <summary>
	/// Runs once per frame for the requested car. In FADE mode a car switch first fades the old hat
	/// out while still tracking the old car, then swaps data and fades in toward the distance
	/// alpha; ON_OFF switches at once. Draw calls are rebuilt from scratch each call, so any early
	/// return leaves nothing drawn this frame.
	/// </summary>
	private void update_hat(int car_idx)
	{
		// Clear command buffers for now.
		m_cmds.Clear();

		bool layout = false;

		bool fading_out = (m_mode == MODE.FADE) && (car_idx != m_car_data.car_idx);

		float alpha_delta = FADE_ALPHA_PER_SECOND * Time.deltaTime;
		float alpha = m_alpha;

		if (fading_out)
		{
			m_fading_in = false;

			// The fade-out uses at most the remaining alpha and leaves the rest of this frame's
			// budget for the fade-in: alpha 0.02 with budget 0.033 ends the fade-out with 0.013
			// left for the new car.
			float d = Mathf.Min(alpha_delta, alpha);

			alpha -= d;
			alpha_delta -= d;

			if (alpha < Mathf.Epsilon)
			{
				alpha = 0;
				fading_out = false;
			}
		}

		// Car data changes only once no fade-out is pending, so in FADE mode the old car's name
		// and place stay until alpha hits 0.
		if ((car_idx != m_car_data.car_idx) && !fading_out)
		{
			var setting = GSProxy.playerState.GetSettingsData().carHats;

			// Status icons are looked up only with the FULL hat setting.
			m_car_data = calculate_car_data(car_idx, setting == Settings.CarHatSetting.FULL);

			// A negative request, after any fade-out, lands here and leaves the hat hidden.
			if (m_car_data.car_idx < 0)
			{
				set_hat_alpha(0);
				return;
			}

			m_driver_name_text.SetText(m_car_data.driver_name);

			layout = true;

			if (m_mode == MODE.FADE)
			{
				m_fading_in = true;
			}
		}

		// Determine things like position and distance fade out.
		HatPos hat_pos = calculate_hat_pos(m_camera, m_car_data.car_idx);

		if (!hat_pos.IsValid())
		{
			set_hat_alpha(0);
			return;
		}

		// If position changes, update text and re-layout.
		if (hat_pos.race_pos != m_prev_race_pos)
		{
			m_driver_pos_text.SetText(hat_pos.race_pos.ToString());
			m_prev_race_pos = hat_pos.race_pos;
			layout = true;
		}

		// Do the fade in.
		if (m_fading_in)
		{
			// d is negative when the car moved farther away, in which case Min takes d and alpha
			// drops to the target at once.
			float d = hat_pos.distance_alpha - alpha;

			float d2 = Mathf.Min(alpha_delta, d);

			alpha += d2;

			// Once alpha matches the distance alpha the fade-in ends, and FADE mode then follows
			// distance alpha directly.
			if (Mathf.Approximately(alpha, hat_pos.distance_alpha))
			{
				m_fading_in = false;
			}
		}
		else if ((m_mode == MODE.FADE) && !fading_out)
		{
			alpha = hat_pos.distance_alpha;
		}
		else if (m_mode != MODE.FADE)
		{
			// ON_OFF ignores distance and shows the hat fully.
			alpha = 1;
		}

		set_hat_alpha(alpha);

		m_screen_pos.x = hat_pos.screen_pos.x;
		m_screen_pos.y = hat_pos.screen_pos.y;

		// Set position of driver name text.
		m_hat_xform.position = hat_pos.screen_pos;

		// Layout runs after SetText so preferredWidth reflects the new name and place.
		if (layout)
		{
			layout_hat();
		}

		// A point behind the camera hides the texts and draws nothing; the texts are re-enabled as
		// soon as the car is in front again.
		if (hat_pos.screen_pos.z < 0)
		{
			m_driver_name_text.enabled = false;
			m_driver_pos_text.enabled = false;
			return;
		}
		else
		{
			m_driver_name_text.enabled = true;
			m_driver_pos_text.enabled = true;
		}

		if (m_alpha > 0)
		{
			// Layout the geometry.
			var sx = 2.0f / Screen.width;
			var sy = 2.0f / Screen.height;

			// Mesh coordinates share the text layout's units, so they are multiplied by the canvas
			// scale factor and the scaler's scale to reach pixels.
			var scale = m_canvas.scaleFactor * m_screen_scaler.GetScale();

			var mvp = Matrix4x4.zero;
			mvp[0, 0] = scale * sx;
			mvp[1, 1] = scale * sy;
			mvp[0, 3] = sx * m_screen_pos.x - 1;
			mvp[1, 3] = sy * m_screen_pos.y - 1;
			mvp[3, 3] = 1;

			// Color.
			var box_color = m_driver_name_box_color;
			var icon_color = Color.white;

			box_color.a *= m_alpha;
			icon_color.a = m_alpha;

			m_driver_name_box_pblock.SetColor(COLOR_ID, box_color);
			m_driver_pos_arrow_pblock.SetColor(COLOR_ID, icon_color);
			m_rival_icon_pblock.SetColor(COLOR_ID, icon_color);
			m_friend_icon_pblock.SetColor(COLOR_ID, icon_color);
			m_hot_icon_pblock.SetColor(COLOR_ID, icon_color);
			m_cold_icon_pblock.SetColor(COLOR_ID, icon_color);

			// Box first, then icons, then the arrow, each drawing one submesh; the icon checks
			// match those in layout_hat.
			m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 0, 0, m_driver_name_box_pblock);

			if (m_car_data.is_rival)
			{
				m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 1, 0, m_rival_icon_pblock);
			}

			if (m_car_data.is_friend)
			{
				m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 2, 0, m_friend_icon_pblock);
			}

			if (m_car_data.is_hot)
			{
				m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 3, 0, m_hot_icon_pblock);
			}

			if (m_car_data.is_cold)
			{
				m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 4, 0, m_cold_icon_pblock);
			}

			m_cmds.DrawMesh(m_mesh, mvp, m_hat_material, 5, 0, m_driver_pos_arrow_pblock);
		}
	}
}
