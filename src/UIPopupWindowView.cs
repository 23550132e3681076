/*
 * Copies a UIPopupWindowModel's text into four TextMeshPro labels on each view update, and leaves
 * a label untouched when its data is missing.
 */
using UnityEngine;

using TMPro;

public class UIPopupWindowView : UIDefaultPopupWindowView
{
    #region Variables
    
    [SerializeField] private TMP_Text messageLabel;
    [SerializeField] private TMP_Text titleLabel;
    [SerializeField] private TMP_Text yesLabel;
    [SerializeField] private TMP_Text noLabel;
	
    #endregion
    #region Public Handlers

    public override void UpdateView (IWWindowModel model)
    {
        base.UpdateView (model);
		
        UIPopupWindowModel tempModel = model as UIPopupWindowModel;

        // Title and message are written only as a pair, with the title upper-cased; if either is
        // null, both keep their old text.
        if (tempModel.Title != null && tempModel.Message != null)
        {
            titleLabel.text = tempModel.Title.ToUpper();
            messageLabel.text = tempModel.Message;
        }
		
        // Button labels are optional: a prefab without the yes/no label fields, or a model without
        // both strings, leaves them as they are.
        if (yesLabel != null && noLabel != null  && tempModel.YesLabel != null && tempModel.NoLabel != null)
        {
            yesLabel.text = tempModel.YesLabel;
            noLabel.text = tempModel.NoLabel;
        }
    }

    public override void OnModelCreated (IWWindowModel model)
    {
        base.OnModelCreated (model);
		
        UIPopupWindowModel tempModel = this.Model as UIPopupWindowModel;
    }
	
    #endregion
}
