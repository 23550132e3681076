/*
 * Empty model that gives the reward message subwindow its own model type.
 */
using UnityEngine;

public class UIRewardMessageSubWindowModel : IWWindowModel
{
}
