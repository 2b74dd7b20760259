// Stands in for JsonFx.Json.JsonWriter (JsonFx, the JSON library the game's scripts use).
// Only Serialize(object) is called (FacebookUserController writes the friend list and the
// scores it sends to the scores server). Hands on to System.Text.Json: dictionaries become
// objects, lists and arrays become arrays, public fields and properties of other objects are
// written.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		public static string Serialize(object value)
		{
			if(value == null){
				return "null";
			}
			return JsonSerializer.Serialize(value, value.GetType(), Options);
		}
	}
}
