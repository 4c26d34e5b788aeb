/*
 * Logs, through log4net, that the user with the given id disconnected.
 */
using log4net;

namespace mibelio.user;

public class userClass(string userId)
{
	public void Disconnect()
	{
		LogManager.GetLogger(typeof(userClass)).Info(userId + " disconnected");
	}
}
