// Stands in for the reply of a custom game-server message in the zenmetor.Telbeto SDK
// (namespace zenmetor.Telbeto.Commons.Cml); the game's *Response classes of its custom handlers derive from it.
namespace zenmetor.Telbeto.Commons.Cml
{
	public class CustomGameServerMessageResponse : TelbetoResponse
	{
		/// <summary>The handler's JSON answer.</summary>
		public string payload = string.Empty;
	}
}
