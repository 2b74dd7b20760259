// Stands in for JsonFx.Json.JsonReader (JsonFx, the JSON library the game's scripts use).
// Only Deserialize<T>(string) is called (FacebookUserController reads the scores server's
// answers with it). The text is parsed by System.Text.Json and handed back in the shapes the
// callers cast to: objects as Dictionary<string, object>, arrays as object[] (an array whose
// items are all objects as Dictionary<string, object>[], which the callers cast "friendList" and
// "scores" to), whole numbers as int (long when too big for int), other numbers as double,
// true/false as bool, null as null.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			if(value == null){
				throw new ArgumentNullException("value");
			}
			object tree;
			using(JsonDocument document = JsonDocument.Parse(value)){
				tree = ToObject(document.RootElement);
			}
			if(tree == null){
				return default(T);
			}
			if(tree is T){
				return (T)tree;
			}
			// Other target types: let System.Text.Json bind them (fields included, as JsonFx does).
			return JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
		}

		// Turns a parsed element into the shapes described at the top of this file.
		internal static object ToObject(JsonElement element)
		{
			switch(element.ValueKind){
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach(JsonProperty property in element.EnumerateObject()){
						dictionary[property.Name] = ToObject(property.Value);
					}
					return dictionary;
				case JsonValueKind.Array:
					List<object> items = new List<object>();
					bool allObjects = true;
					foreach(JsonElement item in element.EnumerateArray()){
						object converted = ToObject(item);
						if(!(converted is Dictionary<string, object>)){
							allObjects = false;
						}
						items.Add(converted);
					}
					if(allObjects && items.Count > 0){
						Dictionary<string, object>[] objects = new Dictionary<string, object>[items.Count];
						for(int i = 0; i < items.Count; i++){
							objects[i] = (Dictionary<string, object>)items[i];
						}
						return objects;
					}
					return items.ToArray();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					int asInt;
					if(element.TryGetInt32(out asInt)){
						return asInt;
					}
					long asLong;
					if(element.TryGetInt64(out asLong)){
						return asLong;
					}
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
