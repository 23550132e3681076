/*
 * Keeps currentButton non-interactable for activeDelay seconds after each enable. OnEnable zeroes
 * the timer and locks the button, and Update adds frame time each frame until the delay is
 * reached, then unlocks the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICloseRegionController : MonoBehaviour
{
    [SerializeField] private float activeDelay;
    [SerializeField] private Button currentButton;
    
    private float currentActiveDelay;
    
    
    protected virtual void OnEnable()
    {
        currentActiveDelay = 0.0f;
        
        currentButton.interactable = false;
    }
    
    protected virtual void Update()
    {
        if (currentActiveDelay < activeDelay)
        {
            currentActiveDelay += Time.deltaTime;
        }
        else
        {
            currentButton.interactable = true;
        }
    }
}
