// Stands in for the JSON encoder the game uses for its custom game-server requests (JSON.Encode).
// Hands on to NuGet LitJson: public fields and properties, nested objects, lists/arrays, escaped
// strings, numbers (enums as their number), bools and null.
using LitJson;

public static class JSON
{
	public static string Encode(object obj)
	{
		return JsonMapper.ToJson(obj);
	}
}
