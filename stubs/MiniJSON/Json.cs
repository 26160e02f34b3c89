// Replacement for MiniJSON (Json.Deserialize), handing the parsing on to Newtonsoft.Json.
// An object becomes Dictionary<string, object>, an array List<object>, a whole number long (double if it
// doesn't fit), any other number double, and strings, bools and null stay as they are. Text that is not
// JSON gives null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try {
				using (var reader = new JsonTextReader(new StringReader(json))) {
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					return ToPlain(JToken.ReadFrom(reader));
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type) {
			case JTokenType.Object:
				var dict = new Dictionary<string, object>();
				foreach (var pair in (JObject)token)
					dict[pair.Key] = ToPlain(pair.Value);
				return dict;
			case JTokenType.Array:
				var list = new List<object>();
				foreach (var item in (JArray)token)
					list.Add(ToPlain(item));
				return list;
			case JTokenType.Integer:
				object value = ((JValue)token).Value;
				return value is long ? value : (object)(double)token;
			case JTokenType.Float:
				return (double)token;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value;
			}
		}
	}
}
