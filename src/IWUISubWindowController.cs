using UnityEngine;

public class IWUISubWindowController : MonoBehaviour
{
    #region Variables

    private IWUIWindowView subWindowView;

    #endregion

    #region Properties

    public IWUIWindowView SubWindowView
    {
        get
        {
            return subWindowView;
        }
    }

    #endregion

    #region Methods

    // The sub-window's view sits on the same object as its controller.
    protected virtual void Awake()
    {
        subWindowView = GetComponent<IWUIWindowView>();
        IWWindowModel model = CreateModel();
        subWindowView.OnModelCreated(model);
        subWindowView.InitView(model);
    }

    protected virtual IWWindowModel CreateModel()
    {
        return new IWWindowModel();
    }

    // A button on the sub-window shows a window by its name (a persistent call with the name).
    public void ShowWindow(string windowName)
    {
        IWUIManager.Instance.ShowWindow(windowName);
    }

    #endregion
}
