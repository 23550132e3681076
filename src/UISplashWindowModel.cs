/*
 * Callbacks from the splash controller to its view: advance (true when none are left), finish with
 * a login flag, and loading updates.
 */
using UnityEngine;
using System;

public class UISplashWindowModel : IWWindowModel 
{
	#region Public properties

	public Func<bool> OnNextSplashEvent { get; set; }

	public Action<bool> OnFinishSplashEvent { get; set; }

	public Action<InitilizationEvent> OnLoadingStateUpdateEvent { get; set; }

	#endregion
}
