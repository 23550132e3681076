/*
 * Serializable user record of name, email, id and avatar URL, with a ToString that prints all four
 * fields.
 */
using System;

[Serializable]
public class NSFBUser
{
	public string Name{ get; set; }
	public string Email{ get; set; }
	public string Id{ get; set; }
	public string AvatarUrl{ get; set; }

	public override string ToString ()
	{
		return string.Format ("[NSFBUser: Name={0}, Email={1}, Id={2}, AvatarUrl={3}]", Name, Email, Id, AvatarUrl);
	}
}
