/*
 * Shakes the camera whenever a unit takes damage, listening for the damage event only while
 * enabled.
 */
using UnityEngine;
using DG.Tweening;

public class GameCameraShaker : MonoBehaviour {

    #region Fields
    private Camera cachedCamera;
    #endregion

    #region Methods
    protected virtual void Awake() {
        cachedCamera = GetComponent<Camera>();
    }

    protected virtual void OnEnable() {
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable() {
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
    }

    private void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent) {
        Shake(0.23f);
    }

    public virtual void Shake(float strength) {
        // Runs a DOTween shake of 0.5 s with the given strength, vibrato 10 and randomness 90, and
        // each damage event starts another shake tween.
        cachedCamera.DOShakePosition(0.5f, strength, 10, 90.0f);
    }
    #endregion
}
