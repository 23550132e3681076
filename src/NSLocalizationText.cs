/*
 * Keeps a TMP label showing the localized text for its uid: it fills the label on Start and
 * refills it whenever the localization manager raises its change event, unsubscribing on destroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NSLocalizationText : MonoBehaviour
{
    [SerializeField]
    private TMP_Text textLabel;

    [SerializeField]
    private string uid;

    public virtual void UpdateText()
    {
        if (IWService<LocalizationService, ILocalizationManager>.Instance.Manager == null)
        {
            return;
        }

        // Passing the label's current text as the default keeps whatever text it already shows
        // when the uid has no entry.
        textLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(uid, textLabel.text);
    }

    // Use this for initialization
    public virtual void Start()
    {
        UpdateText();

        if (IWService<LocalizationService, ILocalizationManager>.Instance.Manager != null)
        {
            // If no manager exists at Start, the label never subscribes and will not follow
            // language switches.
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.OnLocalizationChangedEvent += OnLocalizationChangedEventHandler;
        }
    }

    public virtual void OnDestroy()
    {
        if (IWService<LocalizationService, ILocalizationManager>.Instance.Manager != null)
        {
            IWService<LocalizationService, ILocalizationManager>.Instance.Manager.OnLocalizationChangedEvent -= OnLocalizationChangedEventHandler;
        }
    }

    protected virtual void OnLocalizationChangedEventHandler()
    {
        UpdateText();
    }
}
