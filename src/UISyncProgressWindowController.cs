/*
 * Resolves a conflict between the local profile and the one last received from the backend.
 * ShowWindow deserializes the received JSON into a UserProfile, and Init stores both profiles in
 * the model and refreshes the view. UseLocalProfile, when authenticated, marks the conflict
 * resolved and uploads the local profile, then closes the window. UseRemoteProfile replaces the
 * current profile with the remote one, uploads it, and when authenticated marks the conflict
 * resolved and sends it to the backend, before loading "scene.map" behind the loading window.
 * SetData uploads the current profile under the stored Facebook user id.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UISyncProgressWindowController : IWWindowController
{
	public override IWWindowModel CreateModel()
	{
		var windowModel = new UISyncProgressWindowModel();
		return windowModel;
	}

	public override void UpdateWindow (IWUIWindow window)
	{
		base.UpdateWindow (window);
	}

	public override void ShowWindow (IWUIWindow window)
	{
		base.ShowWindow (window);

		if (IWService<NSBackendService, NSBackendManager>.Instance.Manager.LastDataRecived != null)
		{
			// The remote profile is built only when the backend holds received data; otherwise the
			// model keeps whatever profiles it already had.
			var remoteProfile = JsonConvert.DeserializeObject<UserProfile>(IWService<NSBackendService, NSBackendManager>.Instance.Manager.LastDataRecived.Json);
			Init (ProfileService.Current, remoteProfile);
		}
	}

	public virtual void Init(UserProfile localProfile, UserProfile remoteProfile)
	{
		var syncProgressModel = Model as UISyncProgressWindowModel;
		syncProgressModel.LocalProfile = localProfile;
		syncProgressModel.RemoteProfile = remoteProfile;

		UpdateWindow (this.Window);
	}

	public virtual void SetDataWithDiffAuth()
	{
		Debug.Log ("Sync progress: UPLOAD diff");

		// Make diff id
		IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.DeviceGuid = UnityEngine.Random.Range (0, 10000).ToString ();

		// The device id set above is Random.Range(0, 10000) as text, an integer from 0 to 9999,
		// because the int overload excludes the upper bound.
		IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject (ProfileService.Current), false);
	}

	public virtual void SetData()
	{
		Debug.Log ("Sync progress: UPLOAD");

		IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject (ProfileService.Current), false);
	}

	public virtual void GetData()
	{
		Debug.Log ("Get data");

		if(IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
		{
			IWService<NSBackendService, NSBackendManager>.Instance.Manager.GetDataAsync (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, (NSBackendDataResponse response) => 
				{
				});
		}
	}

	public virtual void UseLocalProfile()
	{
		if(IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
		{
			// The conflict is marked resolved before the upload, and both happen only when
			// authenticated; the window closes either way.
			IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsConflictResolved = true;
			IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject (ProfileService.Current), false);
		}
		CloseCurrentWindow (0.5f);
	}

	public virtual void UseRemoteProfile()
	{
		var syncProgressModel = Model as UISyncProgressWindowModel;

		IWService<ProfileService, IProfileManager>.Instance.Manager.ReplaceProfile (syncProgressModel.RemoteProfile);

		IWService<ProfileService, IProfileManager>.Instance.Manager.UploadCurrentProfile ();

		if(IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsAuthenticated)
		{
			IWService<NSBackendService, NSBackendManager>.Instance.Manager.IsConflictResolved = true;
			// This serializes ProfileService.Current as it stands after ReplaceProfile above.
			IWService<NSBackendService, NSBackendManager>.Instance.Manager.SetDataAsync (IWService<LocalUserSettignsService, LocalUserSettings>.Instance.Manager.FbUserId, JsonConvert.SerializeObject (ProfileService.Current), false);
		}

		UILoadingWindowController.ShowLoadingAndLoadScene ("scene.map", true);
	}
}
