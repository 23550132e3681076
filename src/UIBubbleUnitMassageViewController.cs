/*
 * Speech bubble whose label shows the bubble data's Message, set after the base class has applied
 * the rest of the data.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;

public class UIBubbleUnitMassageViewController : UIBubbleViewController {

    [SerializeField]
    private TMP_Text messageLabel;

    public UIBubbleUnitMassageViewController() {
    }

    public override void UpdateView(BubbleData entity) {
        base.UpdateView (entity);
        messageLabel.text = entity.Message;
    }
}
