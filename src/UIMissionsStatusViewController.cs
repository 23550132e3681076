/*
 * Spreads a list of missions over a fixed set of mission panels found under linked sub-windows. It
 * shows a coming-soon label when no slot holds a mission. InitView must run first, because it
 * builds the panel array that UpdateView walks.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class UIMissionsStatusViewController : NSUIEntityItemViewController<List<Mission>>
{
	[SerializeField]
	private IWUISubWindowLinker[] missionPanelLinkers;
	[SerializeField]
	private TMP_Text missionsCommingSoonLabel;
	private UIMissionPanelViewController[] missionPanels;
	public Action OnComplete { get; set; }

	public override void UpdateView (List<Mission> entity)
	{
		base.UpdateView (entity);
		int missionCounter = 0;
		for (int i = 0; i < missionPanels.Length; i++)
		{
			// Slots past the end of the list get null, which hides that panel; e.g. 2 missions and
			// 3 panels hide the third.
			if (entity.Count > i)
			{
				missionPanels[i].UpdateView (entity[i]);
				if (entity[i] != null)
				{
					missionCounter ++;
				}
			}
			else
			{
				missionPanels[i].UpdateView (null);
			}
		}

		missionsCommingSoonLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("title.missions.coomingsoon", "no text");
		// Null entries do not count, so a list of only nulls still shows the coming-soon label.
		if (missionCounter <= 0)
		{
			missionsCommingSoonLabel.gameObject.SetActive (true);
		}
		else
		{
			missionsCommingSoonLabel.gameObject.SetActive (false);
		}
		// Notifies a listener after all panels and the label are refreshed.
		if (OnComplete != null)
		{
			OnComplete ();
		}
	}

	public override void InitView (List<Mission> entity)
	{
		base.InitView (entity);
		missionPanels = new UIMissionPanelViewController[missionPanelLinkers.Length];
		for (int i = 0; i < missionPanelLinkers.Length; i++)
		{
			missionPanels[i] = missionPanelLinkers [i].GetComponentInChildren<UIMissionPanelViewController> ();
		}

		for (int i = 0; i < missionPanels.Length; i++)
		{
			if (entity.Count > i)
			{
				missionPanels[i].UpdateView (entity[i]);
			}
			else
			{
				missionPanels[i].UpdateView (null);
			}
		}
	}
}
