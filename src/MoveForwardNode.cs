/*
 * A MonoBehaviour whose Start and Update are empty, so it has no runtime effect.
 */
using UnityEngine;

public class MoveForwardNode : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
