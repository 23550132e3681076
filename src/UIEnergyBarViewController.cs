/*
 * Lights the energy effect sectors whose thresholds lie below a given percent and plays a charge
 * sound on each update. Disabling turns every sector off and fades that sound out over 0.3 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEnergyBarViewController : MonoBehaviour
{
    [SerializeField]
    private List<Transform> energyFxSectors;
    [SerializeField]
    private List<float> energySectorsProgress;


    public virtual void UpdateView(float targetPercent)
    {
        CheckProgress(targetPercent);
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.energy.charge");
    }

    protected virtual void CheckProgress(float percent)
    {
        var targetProgress = 0f;

        // Sectors are only switched on here, never off, so a lower percent leaves lit sectors on
        // until OnDisable. For example, thresholds 0.25, 0.5 and 0.75 with a percent of 0.6 light
        // the first two.
        for (int i = 0; i < energySectorsProgress.Count; i++)
        {
            var progress = energySectorsProgress[i];
            if(progress < percent)
            {
                energyFxSectors[i].gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnDisable()
    {
        foreach (var item in energyFxSectors)
        {
            item.gameObject.SetActive(false);
        }

        IWService<NSAudioService, IWAudioManager>.Instance.Manager.StopSound("sound.energy.charge", 0.3f);
    }
}
