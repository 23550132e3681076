/*
 * A MonoBehaviour whose Start and Update bodies do nothing.
 */
using TMPro;
using UnityEngine;


public class UIOrderStatusCustomViewController : MonoBehaviour
{	
	void Start ()
	{
	}

	void Update ()
	{	
	}
}
