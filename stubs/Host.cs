// Stand-in for IIS, ASP.NET's System.Web and Microsoft.WebSockets, over HttpListener.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Web.WebSockets;

log4net.Config.BasicConfigurator.Configure();
HttpListener listener = new();
listener.Prefixes.Add(args[0]);
listener.Start();
while (true)
{
	HttpListenerContext request = await listener.GetContextAsync();
	System.Web.HttpContext context = new(request);
	new TALTANOR.WebSocket.WebSocketServer().ProcessRequest(context);
	if (context.Response.StatusCode == 101)
	{
		_ = context.handler.Run(request);
	}
	else
	{
		context.Response.Close();
	}
}

namespace System.Web
{
	public interface IHttpHandler
	{
	}

	public sealed class HttpContext(HttpListenerContext context)
	{
		internal WebSocketHandler handler;

		public HttpListenerResponse Response => context.Response;

		public bool IsWebSocketRequest => context.Request.IsWebSocketRequest;

		public void AcceptWebSocketRequest(WebSocketHandler handler)
		{
			Response.StatusCode = 101;
			this.handler = handler;
		}
	}
}

namespace Microsoft.Web.WebSockets
{
	public abstract class WebSocketHandler
	{
		internal WebSocket socket;

		public HttpListenerRequest WebSocketContext;

		/// <summary>
		/// Abstract here, unlike the library's virtual handlers, so subclasses must override all
		/// three.
		/// </summary>
		public abstract void OnOpen();

		public abstract void OnMessage(string message);

		public abstract void OnClose();

		internal async Task Run(HttpListenerContext context)
		{
			WebSocketContext = context.Request;
			using (socket = (await context.AcceptWebSocketAsync(null)).WebSocket)
			{
				OnOpen();
				byte[] buffer = new byte[4096];
				WebSocketReceiveResult result;
				while ((result = await socket.ReceiveAsync(buffer, default)).MessageType != WebSocketMessageType.Close)
				{
					// Each received chunk, binary too, is one text OnMessage call; the library
					// reassembles whole messages and passes binary ones as bytes.
					OnMessage(Encoding.UTF8.GetString(buffer, 0, result.Count));
				}
				OnClose();
				await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, default);
			}
		}
	}

	public class WebSocketCollection : System.Collections.Generic.List<WebSocketHandler>
	{
		public void Broadcast(string message)
		{
			foreach (WebSocketHandler client in this)
			{
				client.socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default).Wait();
			}
		}
	}
}
