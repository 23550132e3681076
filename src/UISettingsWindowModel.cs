/*
 * Settings window model that carries the callback notified with a localization value.
 */
using UnityEngine;

public class UISettingsWindowModel : IWWindowModel {

	public System.Action<string> OnLocalizationUpdateEvent{ get; set; }
}
