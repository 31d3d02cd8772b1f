// Stands in for the social SDK's Facebook.MiniJSON.Json (parses the SDK's JSON replies).
// Parsing is done by NuGet LitJson; the result is rebuilt as Dictionary<string, object>,
// List<object>, long, double, string, bool or null. Text that does not parse gives null.
using System.Collections.Generic;
using LitJson;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				return ToPlain(JsonMapper.ToObject(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToPlain(JsonData data)
		{
			if (data == null)
			{
				return null;
			}
			switch (data.GetJsonType())
			{
				case JsonType.Object:
					var dict = new Dictionary<string, object>();
					foreach (string key in data.Keys)
					{
						dict[key] = ToPlain(data[key]);
					}
					return dict;
				case JsonType.Array:
					var list = new List<object>();
					for (int i = 0; i < data.Count; i++)
					{
						list.Add(ToPlain(data[i]));
					}
					return list;
				case JsonType.String: return (string)data;
				case JsonType.Int: return (long)(int)data;
				case JsonType.Long: return (long)data;
				case JsonType.Double: return (double)data;
				case JsonType.Boolean: return (bool)data;
				default: return null;
			}
		}
	}
}
