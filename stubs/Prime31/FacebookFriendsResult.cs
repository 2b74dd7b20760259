// Stands in for Prime31.FacebookFriendsResult (Prime31 Facebook plugin): the answer to
// Facebook.getFriends. The game walks its data list (FacebookUserController.FriendsReceived).
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookFriendsResult
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
	}
}
