/*
 * Supplies GameObject attach points for popups, screens and a screen darkener.
 */
using UnityEngine;

public interface  IUIAttachPoint { 
   GameObject GetPopupAttachPoint();
   GameObject GetScreenAttachPoint();
   GameObject GetScreenDarkenerAttachPoint();
}
