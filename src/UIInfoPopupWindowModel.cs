/*
 * Popup model that adds a caption for the popup's single button.
 */
using System.Xml.Serialization;
using UnityEngine;

public class UIInfoPopupWindowModel : UIPopupWindowModel
{
	public string ButtonTitle { get; set; }
}
