/*
 * Shows one social user's score and name, with an avatar chosen at random from serialized sprites.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row view for a single social user.
/// </summary>
public class UISocialGroupViewController : MonoBehaviour
{
    #region Events

    #endregion

    #region Fields

    [SerializeField]
    private Sprite[] randomAvatars;

    [SerializeField]
    private Text scoresLabel;

    [SerializeField]
    private Text usernameLabel;

    [SerializeField]
    private Image avatarImage;

    private SocialUser currentSocialUser;

    #endregion

    #region Properties

    #endregion

    #region Methods

    public virtual void UpdateView(SocialUser socialUser)
    {
        // Keeps the last user shown.
        this.currentSocialUser = socialUser;

        this.scoresLabel.text = socialUser.Scores.ToString();
        this.usernameLabel.text = socialUser.Username;
        // Picks any index 0..Length-1, since the int Random.Range excludes its upper bound; the
        // array needs at least one sprite.
        this.avatarImage.sprite = this.randomAvatars[Random.Range(0, this.randomAvatars.Length)];
    }

    #endregion
}
