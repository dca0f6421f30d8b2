/*
 * Popup tab whose open and content-preparation overrides do nothing.
 */
using UnityEngine;

public class InfoPopupInfoTab : PopupTab{
    protected override void OnPopupOpen() {
        
    }

    protected override void PrepareContent() {

    }
}
