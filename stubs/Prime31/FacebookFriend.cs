// Stands in for Prime31.FacebookFriend (Prime31 Facebook plugin): one friend in a friends-list
// answer. The game reads and sets id and name, and derives FacebookUserController.FacebookFriendData
// from it.
namespace Prime31
{
	public class FacebookFriend
	{
		public string id;
		public string name;
	}
}
