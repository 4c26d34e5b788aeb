/*
 * Message strings a client sends to announce login or logout.
 */
namespace TALTANOR.WebSocket.Enum;

public static class WebSocketType
{
	public const string login = "log_in";

	public const string logout = "log_out";
}
