// Stand-in for NiceTouch's JSON helper: Newtonsoft.Json underneath, objects read back as dictionaries and lists.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NiceTouch
{
	/// <summary>
	/// Deserialize turns the parsed tree into plain values recursively, and leaves date-like
	/// strings as strings rather than parsing them as dates.
	/// </summary>
	public static class Json
	{
		public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }

		public static object Deserialize(string json)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
			return ToPlain(JToken.ReadFrom(reader));
		}

		static object ToPlain(JToken token)
		{
			if (token is JObject) {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty prop in ((JObject)token).Properties()) {
					dict[prop.Name] = ToPlain(prop.Value);
				}
				return dict;
			}
			if (token is JArray) {
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)token) {
					list.Add(ToPlain(item));
				}
				return list;
			}
			return ((JValue)token).Value;
		}
	}
}
