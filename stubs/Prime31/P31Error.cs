// Stands in for Prime31.P31Error (Prime31 plugins' error object). The game only names the type,
// as the argument of FacebookManager.reauthorizationFailedEvent; it reads no member of it.
namespace Prime31
{
	public class P31Error
	{
	}
}
