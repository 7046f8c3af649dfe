/*
 * Declares an element type that adds no members to AValuelessElement.
 */
namespace DORNEMEX.UI.Elements {

    public class MUI_StretchyRect : AValuelessElement {
    }
}
