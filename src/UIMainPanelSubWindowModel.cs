/*
 * An empty model type for the main panel sub-window, carrying no data.
 */
using UnityEngine;

public class UIMainPanelSubWindowModel : IWWindowModel
{
}
