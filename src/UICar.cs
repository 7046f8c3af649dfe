/*
 * Shows a front-end car under the "PlaceCarHere" child and applies car appearances to it. Cars are
 * built per league inside a container object, and only the current league's cars exist at a time,
 * because changing league destroys the others. Appearance changes run as coroutines kept in
 * sequence by a busy flag. A quick request made while one is running is queued as the next id, and
 * Update starts it once the running one finishes. Start waits for the car manager before any of
 * this can proceed.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using System.Collections;
using System.Collections.Generic;

using DORNEMEX;
using DORNEMEX.Types;

public class UICar : MonoSingleton<UICar>
{
	public delegate void CarAppearanceOnChangeFunc( ICarAppearance ca );

	private GameObject m_attach_point;
	private Vector3 m_attach_point_orig_pos;
	private UICar_ObjectAndCameraMovement m_movement = new UICar_ObjectAndCameraMovement();
	private bool m_is_ready = false;
	private LeagueType m_cur_league;
	private UICar_UIGarageCoordinator m_garage = new UICar_UIGarageCoordinator();
	private LiteDictionary< LeagueType, CarInstanceUI[] > m_league_cars = new LiteDictionary< LeagueType, CarInstanceUI[] >();
	private bool m_show_custom_driver_names = false; // Car selection flow depends on this being false by default, don't change!
	[SerializeField] private PostProcessProfile m_basic_garage_profile;
	[SerializeField] private PostProcessProfile m_character_creator_garage_profile;
	[SerializeField] private RenderTexture m_garage_full_screen_texture;
	[SerializeField] private RenderTexture m_garage_driver_selection_texture;

	/// <summary>
	/// The busy flag covers cr_set_car_appearance from the end of its wait loop until the paint job
	/// is applied. m_next_id and m_next_change_cb hold at most one pending request, and a newer
	/// quick request overwrites an older one.
	/// </summary>
	bool m_is_actively_setting_car_appearance = false;
	CarAppearanceId m_next_id = null;
	CarAppearanceOnChangeFunc m_next_change_cb = null;
	CarAppearanceId m_cur_appearance_id = null;

	private void put_car_at_height( float h )
	{
		m_attach_point.transform.localPosition = m_attach_point_orig_pos + new Vector3( 0.0f, h, 0.0f );
	}

	//-------------------------------------------------------------------------

	public static IEnumerator SetCarAppearance( CarAppearanceId id, CarAppearanceOnChangeFunc change_cb = null )
	{
		// The car is raised back to height 0 only after the appearance is applied, which undoes
		// PutCarUnderground.
		yield return Instance.cr_set_car_appearance( id, change_cb );
		PutCarAboveground();
	}

	public static IEnumerator SetCarAppearanceQuick( CarAppearanceId id, CarAppearanceOnChangeFunc change_cb = null )
	{
		// While busy, the request is only stored and this coroutine ends at once, so the caller
		// does not wait for the change.
		if ( Instance.m_is_actively_setting_car_appearance )
		{
			Instance.m_next_id = id;
			Instance.m_next_change_cb = change_cb;
		}
		else
		{
			yield return Instance.cr_set_car_appearance( id, change_cb );
		}
	}


	public CarAppearanceId GetDesiredCarAppearance()
	{
		// A queued id takes precedence over the applied one, so callers see the appearance that
		// will end up shown.
		if( m_next_id != null )
		{
			return m_next_id;
		}

		return m_cur_appearance_id;
	}


	//-------------------------------------------------------------------------

	public void SetupPaintKitCar( LeagueType league, int car_model, Texture body, Material rim_material )
	{
		set_cur_league( league );

		make_car_model_visible( car_model );

		m_league_cars[ league ][ car_model ].SetPaintjob( body, null, rim_material );
	}

	public static void PutCarUnderground()
	{
		Instance.put_car_at_height( -1000f );
	}

	public static void PutCarAboveground()
	{
		Instance.put_car_at_height( 0f );
	}

    public static UICar_ObjectAndCameraMovement GetMovement()
    {
        return Instance.m_movement;
    }

    public static UICar_UIGarageCoordinator GetGarageScriptCoordinator()
    {
        return Instance.m_garage;
    }

	public static IEnumerator ReloadForGameDataChange()
	{
		return Instance.reload();
	}

	public static void Shutdown()
	{
		Instance.destroy();
	}

	public static IEnumerator ReloadAfterReturningFromTrack()
	{
		yield return Instance.reload();
		
		if( Instance.m_cur_appearance_id != null )
		{
			yield return SetCarAppearance( Instance.m_cur_appearance_id );
		}
	}

	public void SetCustomDriverNamesEnabled( bool set_enabled )
	{
		CarInstanceUI[] cars = m_league_cars[ m_cur_league ];

		// The flag is stored even when the current league has no cars yet, so create_league
		// applies it when they are built.
		m_show_custom_driver_names = set_enabled;

		if( cars == null )
		{
			return;
		}

		set_custom_driver_names_enabled( cars, set_enabled );
	}


	private IEnumerator Start()
	{
		while( !DORNEMEX.CarManager.CarManager.IsReady() )
		{
			yield return null;
		}

		m_attach_point = transform.Find( "PlaceCarHere" ).gameObject;
		m_attach_point_orig_pos = m_attach_point.transform.localPosition;

		for_each_league( ( LeagueType l ) =>
		{
			// Each valid league starts with a null entry, meaning no cars are built. create_league
			// and destroy_league test for this null.
			m_league_cars.Add( l, null );
		} );

		{
			var resources = new UICar_UIGarageCoordinator.Resources();
			resources.basic_garage_profile = m_basic_garage_profile;
			resources.character_creator_garage_profile = m_character_creator_garage_profile;
			resources.garage_full_screen_texture = m_garage_full_screen_texture;
			resources.garage_driver_selection_texture = m_garage_driver_selection_texture;

			m_garage.Init( resources );
		}

		m_is_ready = true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void Update()
	{
		if( m_next_id != null &&
			!m_is_actively_setting_car_appearance )
		{
			// Starting the coroutine runs it up to its first yield, which sets the busy flag at
			// once, so the next frame does not start the same request again.
			StartCoroutine( cr_set_car_appearance( m_next_id, m_next_change_cb ) );
			m_next_id = null;
		}
		
		if ( m_garage.GetMode() != UICarCameraMode.NONE )
		{
			m_movement.Update();
		}
	}

	private void for_each_league( Action<LeagueType> fn )
	{
		LeagueManager.ForAllValidLeagues( fn );
	}

	private void make_car_model_visible( int idx )
	{
		CarInstanceUI[] cars = m_league_cars[ m_cur_league ];

		for( int i = 0; i < cars.Length; i++ )
		{
			cars[ i ].SetVisibility( idx == i );
		}
	}

	private void set_cur_league( LeagueType league )
	{
		m_cur_league = league;

		for_each_league( ( LeagueType l ) =>
		{
			// Keeps at most one league's cars alive: every other league is destroyed before the
			// current one is created.
			if( l != m_cur_league )
			{
				destroy_league( l );
			}
		} );

		create_league( m_cur_league );
	}

	private void create_league( LeagueType league )
	{
		if( m_league_cars[ league ] != null )
		{
			return;
		}

		CarInstanceUI[] cars = make_cars( m_attach_point.transform, league );

		set_custom_driver_names_enabled( cars, m_show_custom_driver_names );

		m_league_cars[ league ] = cars;
	}

	private void destroy_league( LeagueType league )
	{
		if( m_league_cars[ league ] == null )
		{
			return;
		}

		// Destroying the first car's parent removes the whole "UICars_<league>" container built by
		// make_cars, together with every car of that league.
		Destroy( m_league_cars[ league ][ 0 ].transform.parent.gameObject );
		m_league_cars[ league ] = null;
	}

	private void destroy()
	{
		for_each_league( destroy_league );
	}

	private IEnumerator reload()
	{
		// Unloads all appearances and rebuilds only the current league. The appearance is not
		// reapplied here; ReloadAfterReturningFromTrack does that afterward.
		yield return CarAppearanceManager.UnloadAllCarAppearances();

		for_each_league( destroy_league );
		create_league( m_cur_league );
	}

	private static void set_custom_driver_names_enabled( CarInstanceUI[] cars, bool set_enabled )
	{
		for( int i = 0; i < cars.Length; i++ )
		{
			GameObject old_custom_name_go = CustomDriverNameBuilder.GetExistingCustomCarName( cars[ i ].transform );

			if( old_custom_name_go != null )
			{
				old_custom_name_go.SetActive( set_enabled );
			}
		}
	}

	private static CarInstanceUI[] make_cars( Transform parent_xform, LeagueType league )
	{
		// The array has one slot and only the FORD model is created, so the only valid model index
		// is 0.
		CarInstanceUI[] ret = new CarInstanceUI[ 1 ];

		GameObject all_cars = new GameObject();
		all_cars.name = "UICars_" + league.ToString();
		all_cars.transform.SetParent( parent_xform );
		all_cars.transform.localPosition = Vector3.zero;
		all_cars.transform.localRotation = Quaternion.identity;

		int idx = 0;
		ret[ idx++ ] = DORNEMEX.CarManager.CarManager.CreateUICar( DORNEMEX.CarManager.CarModel.FORD, league );

		foreach( CarInstanceUI car in ret )
		{
			car.transform.SetParent( all_cars.transform );
			car.transform.localRotation = Quaternion.identity;
			car.transform.localPosition = Vector3.zero;
		}

		return ret;
	}

	private IEnumerator cr_set_car_appearance(
		CarAppearanceId id,
		CarAppearanceOnChangeFunc change_cb )
	{
		if ( m_is_actively_setting_car_appearance )
		{	
			// No yield separates the end of this loop from setting the flag, so two coroutines
			// cannot both get past it.
			while ( m_is_actively_setting_car_appearance )
			{
				// Wait for any other spots to finish setting their car appearance
				yield return null;
			}
		}

		m_is_actively_setting_car_appearance = true;
		
		while( !m_is_ready )
		{
			yield return null;
		}

		yield return CarAppearanceManager.LoadCarAppearance( id, false );

		ICarAppearance car_appearance = CarAppearanceManager.GetCarAppearance( id );

		// The appearance's model enum value is used as the index into the current league's car
		// array.
		int idx = (int)car_appearance.model;

		set_cur_league( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType );

		make_car_model_visible( idx );

		m_league_cars[ m_cur_league ][ idx ].SetPaintjob( car_appearance );

		m_is_actively_setting_car_appearance = false;
		m_cur_appearance_id = id;

		// Unloads every other loaded appearance and keeps only the one just applied.
		var keep_loaded = new CarAppearanceId[] { id };

		CarAppearanceManager.UnloadCarAppearancesWithExceptions( keep_loaded );

		// The callback runs last, after the busy flag is cleared and the id is recorded.
		if( change_cb != null )
		{
			change_cb( car_appearance );
		}
	}
}
