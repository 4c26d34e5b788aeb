/*
 * Starts the server in-process and sends "log_in" from one client; it returns 0 only if the other
 * client receives "alex log_in" and closing removes user "7" from the online users.
 */
#:project ../src/WebSocket.csproj
using System.Net.WebSockets;
using System.Text;
using TALTANOR.WebSocket;

string url = "ws://127.0.0.1:8091/";
// The entry point takes an HTTP listener prefix, so "ws" is swapped for "http".
_ = Task.Run(() => typeof(WebSocketServer).Assembly.EntryPoint!.Invoke(null, [new[] { url.Replace("ws", "http") }]));
await Task.Delay(2000);
WebSocketService.htOnlineUsers["7"] = true;
ClientWebSocket user = new(), other = new();
await other.ConnectAsync(new Uri(url), default);
await user.ConnectAsync(new Uri(url + "?=7ad7c38822de028a2fe15710e092220d"), default);
await user.SendAsync(Encoding.UTF8.GetBytes("log_in"), WebSocketMessageType.Text, true, default);
byte[] buffer = new byte[64];
int count = (await other.ReceiveAsync(buffer, default)).Count;
await user.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
return Encoding.UTF8.GetString(buffer, 0, count) == "alex log_in" && !WebSocketService.htOnlineUsers.ContainsKey("7") ? 0 : 1;
