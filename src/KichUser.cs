/*
 * Kick request naming the player under playerKicked; the inherited action stays 0 and is still
 * sent.
 */
using Sfs2X.Entities.Data;
using Sfs2X;

public class KichUser :  ActionBase
{

	public KichUser(string userName)
	{
        command = Fields.REQUEST.KICK_USER;
		playerKicked = userName;
	}

	public string playerKicked
	{
        get;
        set;
	}
}
