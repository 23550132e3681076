/*
 * Each frame sets the particle start rotation to the negated z angle of a watched transform,
 * converted from degrees to radians.
 */
using UnityEngine;

public class ParticleLocalRotator : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem currentParticleSystem;
    [SerializeField]
    private Transform lookTransform;

	protected virtual void LateUpdate () 
    {
        // For example, 90 degrees gives about -1.571 radians.
        currentParticleSystem.startRotation = (-1) * (Mathf.PI * 2 / 360) * lookTransform.rotation.eulerAngles.z;
	}
}
