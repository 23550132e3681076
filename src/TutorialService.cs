/// <summary>
/// Pairs TutorialManager with the access TutorialService.Instance.Manager used by tutorials.
/// </summary>
public class TutorialService : IWService<TutorialService, TutorialManager>
{

}
