/*
 * Serializable record of a social user's name, score and avatar URL, with plain properties and no
 * logic.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class SocialUser
{
	#region Variables
	private string username;
	
	private int scores;
	
	private string avatarUrl;
	#endregion
	
	#region Propertiess
	public string Username
	{
		get { return this.username; }
		set { this.username = value; }
	}

	public int Scores
	{
		get { return this.scores; }
		set { this.scores = value; }
	}

	public string AvatarUrl
	{
		get { return this.avatarUrl; }
		set { this.avatarUrl = value; }
	}
	#endregion
}
