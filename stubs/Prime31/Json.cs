// Stands in for Prime31.Json (Prime31's JSON helper). The game only sets Json.useSimpleJson
// (FacebookUserController.GetFacebookFriends) to pick the parser Prime31 uses for Facebook's
// answers. This stand-in has one parser (System.Text.Json, through the JsonFx stand-in), so the
// flag is kept but changes nothing.
namespace Prime31
{
	public class Json
	{
		public static bool useSimpleJson = false;
	}
}
