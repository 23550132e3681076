/*
 * Shared state between the city window controller and view: callbacks the controller fires and the
 * view subscribes to, plus user and region lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Класс модели City.
/// </summary>
public class UICityWindowModel : IWWindowModel
{
    /// <summary>
    /// Invoked by the controller after it fills CurrentSocialUsers, and receives that same list.
    /// </summary>
    public Action<List<SocialUser>> OnUpdateSocialUsers { get; set; }
    public List<SocialUser> CurrentSocialUsers { get; set; }

    public Action OnShowLeaderboardEvent { get; set; }

    /// <summary>
    /// Filled by the view from the scene's RegionController objects on init and again on each show.
    /// </summary>
    public List<RegionController> RegionControllers { get; set; }
}
