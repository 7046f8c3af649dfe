/*
 * Holds one "Popup" entry on the shared screen darkener for as long as this element lives: it
 * pushes on Start and pops once, at the first of an early pop, disable or destroy. The
 * alreadyPopped flag stops a single push from being popped twice, which could remove another
 * popup's "Popup" entry from the darkener's list.
 */
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using UnityEngine;

public class MUI_ScreenDarkenerController : AValuelessElement
{
    private MUI_ScreenDarkener  m_darkener;
    private bool                alreadyPopped = false;

    protected override void Element_Awake()
    {
        m_darkener = UI_Attach.Instance.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();
    }

    protected override void Element_Start()
    {
        // Unity's object-to-bool conversion treats a missing or destroyed darkener as false.
        if( m_darkener )
        {
            m_darkener.PushDarkener("Popup");
            alreadyPopped = false;
        }
    }

    public void ScreenDarkener_EarlyPop()
    {
        if( m_darkener && !alreadyPopped )
        {
            m_darkener.PopDarkener("Popup");
            alreadyPopped = true;
        }
    }

    void OnDestroy()
    {
        if( m_darkener && !alreadyPopped )
        {
            m_darkener.PopDarkener("Popup");
            alreadyPopped = true;
        }
    }

    private void OnDisable()
    {
        if (m_darkener && !alreadyPopped)
        {
            m_darkener.PopDarkener("Popup");
            alreadyPopped = true;
        }
    }
}
