/*
 * Wraps a tab's Toggle. Select turns it on, which raises the Toggle's change event when it was
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabButtonViewController : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private Toggle toggle;
    #endregion

    #region Properties
    public Toggle Toggle
    {
        get { return toggle; }
    }
    #endregion

    #region Methods
    public virtual void Select()
    {
        toggle.isOn = true;
    }
    #endregion
}
