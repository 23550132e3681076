/*
 * Model that carries the level-up window's show and close callbacks.
 */
using System;

public class UILevelUpWindowModel : IWWindowModel
{
	public Action OnShowLevelUpEvent{ get; set; }

	public Action OnCloseLevelUpEvent{ get; set; }
}
