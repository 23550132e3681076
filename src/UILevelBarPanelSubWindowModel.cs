/*
 * Empty model type that gives the level bar sub-window its own model class.
 */
using UnityEngine;
using TMPro;

public class UILevelBarPanelSubWindowModel : IWWindowModel
{
}
