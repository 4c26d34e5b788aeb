/*
 * Per-connection WebSocket handler sharing one static client list: open adds the connection, each
 * message maps to a fixed announcement broadcast to all clients, and close removes the user from
 * the shared online table, disconnects them, then drops the connection.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;
using Microsoft.Web.WebSockets;
using mibelio.user;
using taltanor.system;
using TALTANOR.WebSocket.Enum;

namespace TALTANOR.WebSocket;

public class WebSocketService : WebSocketHandler
{
	private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	private static WebSocketCollection clients = new WebSocketCollection();

	public static Hashtable htOnlineUsers = Hashtable.Synchronized(new Hashtable());

	public static object locker = new object();

	public override void OnOpen()
	{
		logger.Debug("Login in");
		clients.Add(this);
	}

	public override void OnMessage(string content)
	{
		string sendMessage = string.Empty;
		try
		{
			// Content matching neither constant leaves sendMessage empty, which is still
			// broadcast.
			switch (content)
			{
			case WebSocketType.login:
				sendMessage = "alex log_in";
				break;
			case WebSocketType.logout:
				sendMessage = "Sam log_out";
				break;
			}
		}
		catch (Exception ex)
		{
			logger.Debug(ex.Message);
			logger.Debug(ex.StackTrace);
		}
		clients.Broadcast(sendMessage);
	}

	public override void OnClose()
	{
		string userId = GetUserId();
		try
		{
			if (!string.IsNullOrEmpty(userId))
			{
				// The lock makes the check and removal one step, so concurrent closes disconnect a
				// user once.
				lock (locker)
				{
					if (htOnlineUsers.ContainsKey(userId))
					{
						htOnlineUsers.Remove(userId);
						new userClass(userId).Disconnect();
					}
				}
			}
		}
		catch (Exception ex)
		{
			logger.Error(ex);
		}
		clients.Remove(this);
	}

	/// <summary>
	/// Returns an empty string when the query value is missing or blank; otherwise decrypts it.
	/// </summary>
	private string GetUserId()
	{
		string result = "";
		string text = WebSocketContext.QueryString[""] ?? "";
		if (!string.IsNullOrWhiteSpace(text))
		{
			result = SafeClass.Decrypt(text, SafeClass.default_key);
		}
		return result;
	}
}
