/*
 * Upgrades WebSocket requests to a new per-connection service; other requests get status 400.
 */
using System.Web;

namespace TALTANOR.WebSocket;

public class WebSocketServer : IHttpHandler
{
	public void ProcessRequest(HttpContext context)
	{
		if (context.IsWebSocketRequest)
		{
			context.AcceptWebSocketRequest(new WebSocketService());
			return;
		}
		context.Response.StatusCode = 400;
	}

	public bool IsReusable => false;
}
