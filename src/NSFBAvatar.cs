/*
 * Serializable holder for a single avatar image URL string.
 */
using System;

[Serializable]
public class NSFBAvatar
{
	public string Url{
		get;
		set;
	}
}
