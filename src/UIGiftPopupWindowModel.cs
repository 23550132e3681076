/*
 * Model for the gift popup; it adds nothing to the info popup model.
 */
using UnityEngine;

public class UIGiftPopupWindowModel : UIInfoPopupWindowModel {

    public UIGiftPopupWindowModel() {
    }
}
