/*
 * Same behaviour as NSButton: each pointer click plays the sound keyed by soundUid via the audio
 * manager's PlayOneShot, passing 0f.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Component for playing sound on click
/// </summary>
public class NSItemClickSound : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private string soundUid;

    public string SoundUid
    {
        get { return soundUid; }
        set { soundUid = value; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot(soundUid, 0f);
    }
}
