/// <summary>
/// Base window view: it stores the model the controller creates, and its virtual hooks do nothing
/// here. The controller calls them on init, show, update and close.
/// </summary>
public class IWUIWindowView : IWBaseMonoBehaviour
{
    #region Variables

    private IWWindowModel model;

    #endregion

    #region Properties

    public IWWindowModel Model
    {
        get
        {
            return model;
        }
    }

    #endregion

    #region Methods

    public virtual void OnModelCreated(IWWindowModel model)
    {
        this.model = model;
    }

    public virtual void InitView(IWWindowModel model)
    {
    }

    public virtual void UpdateView(IWWindowModel model)
    {
    }

    public virtual void OnViewShow()
    {
    }

    public virtual void OnViewClose()
    {
    }

    #endregion
}
