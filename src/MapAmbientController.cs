/*
 * MonoBehaviour whose enable, disable and per-frame hooks are empty virtual methods that
 * subclasses can override.
 */
using UnityEngine;

public class MapAmbientController : MonoBehaviour {

    IWSound cachedAmbientSound;

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
    }

}
