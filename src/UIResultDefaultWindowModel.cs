/*
 * Holds the session and the result callback that ShowResult fills in and raises.
 */
using System;

public class UIResultDefaultWindowModel : IWWindowModel
{
	public GameSession CurrentGameSession { get; set; }

	public Action OnShowResultEvent { get; set; }
}
