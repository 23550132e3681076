/*
 * Empty model type for the coins panel sub-window, with no state.
 */
using UnityEngine;

public class UICoinsPanelSubWindowModel : IWWindowModel
{
}
