using System.Collections.Generic;
using DORNEMEX.GameState;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX {
    //
    // Put this script on the lowest-level node possible, and all the canvasses
    // and canvas elements underneath it will scale together, depending on the
    // player's screen scaling settings.  It only scales such elements that are
    // at direct children level; setting the scale on deeper elements is a bad
    // idea because a canvas element's scale gets applied as size and position
    // at draw time.
    //

    public class InGameScreenScaler : MonoBehaviour
    {
        [ SerializeField ] GameObject m_element_parent;

        List< RectTransformScaleData > m_rts;
        float m_scale;

        //
        // Scaling data for each RectTransform
        //

        class RectTransformScaleData
        {
            public readonly RectTransform xf;
            public readonly Vector3 orig_scale;

            public RectTransformScaleData( RectTransform r )
            {
                if( r != null )
                {
                    xf = r;
                    orig_scale = r.localScale;
                }
            }
        }

        //
        // For controlled diagnostics
        //

        [ System.Diagnostics.Conditional( "VERBOSE" ) ]
        void log_verbose( string fmt, params object[] args )
        {
#if VERBOSE
            Debug.LogFormat( "[{1}] {0}", string.Format( fmt, args ), nameof( InGameScreenScaler ) );
#endif
            return;
        }

        //
        // Gets the player's screen scaling factor, or 1 when the game is not playing.
        //

        public float GetScale()
        {
            if( Application.isPlaying )
            {
                GameState.Settings.Data d = GSProxy.playerState.GetSettingsData();
                return d.screenScaleFactor;
            }
            else
                return 1.0f;
        }

        //
        // Apply one RectTransformScaleData with its scale adjusted as need to
        // account for the player's Settings screen scaling setting.
        //

        void apply_scale( RectTransformScaleData rt )
        {
            rt.xf.localScale = rt.orig_scale * m_scale;
        }

        //
        // Apply all held RectTransformScaleData with its scale adjusted as need to
        // account for the player's Settings screen scaling setting.
        //

        void apply_scale_to_rts()
        {
            for( int i = 0; i < m_rts.Count; i++ )
                apply_scale( m_rts[ i ] );
        }

        //
        // Recollect the child-level RectTransform elements to scale, and
        // RectTransformScaleData objects to store their scaling data.
        //
        // At this level, they should all be Canvas elements, usually holding
        // their own Canvas component.  (Which often have nested further child
        // elements.)
        //
        
        void collect_child_rts()
        {
            m_rts = new List<RectTransformScaleData>();

            for( int children = m_element_parent.transform.childCount, i = 0; i < children; i++ )
            {
                RectTransform r = m_element_parent.transform.GetChild( i ).gameObject.GetComponent<RectTransform>();
                if( r != null )
                {
                    InGameScreenScalerAbstainer q = r.GetComponent<InGameScreenScalerAbstainer>();
                    if( q == null )
                    {
                        RectTransformScaleData s = new RectTransformScaleData( r );
                        m_rts.Add( s );
                    }
                }
            }
        }

        //
        // Watch the player's screen scaling setting each Update and adjust their
        // on-screen appearence accordingly.
        //

        private void Update()
        {
            if( m_rts != null )
            {
                float scale = GetScale();

                if( Mathf.Approximately( scale, m_scale ) == false )
                {
                    m_scale = scale;
                    apply_scale_to_rts();
                }
            }
        }

        //
        // This has to get called externally by clients, because we don't know if
        // we are running sync or async, relative to all other classes.
        //

        public void Initialize()
        {
            collect_child_rts();
            m_scale = GetScale();
            apply_scale_to_rts();
        }
    }

    //
    // For cases to where individual children elements need no rescaling
    //

    public class InGameScreenScalerAbstainer : MonoBehaviour
    { }
}
