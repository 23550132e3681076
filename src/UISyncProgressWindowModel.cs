/*
 * Holds the local and backend profiles that the sync window compares side by side.
 */
using UnityEngine;

public class UISyncProgressWindowModel : IWWindowModel
{
	public UserProfile LocalProfile{ get; set; }

	public UserProfile RemoteProfile{ get; set; }
}
