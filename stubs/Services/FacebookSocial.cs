// Stand-in for the social sign-in SDK (namespace Facebook.Unity): a session that starts logged out, logs a stand-in user in and out, and answers user-data requests with JSON.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	/// <summary>
	/// The answer to a data request: RawResult is the JSON text of the answer; Error is empty when
	/// the request succeeded.
	/// </summary>
	public interface IGraphResult
	{
		string RawResult { get; }
		string Error { get; }
	}

	/// <summary>
	/// A user the stand-in knows: an id, a first name and a picture address.
	/// </summary>
	public class SocialUser
	{
		public string Id;
		public string FirstName;
		public string PictureUrl;

		public SocialUser(string id, string firstName, string pictureUrl)
		{
			Id = id;
			FirstName = firstName;
			PictureUrl = pictureUrl;
		}
	}

	/// <summary>
	/// The stand-in session. Nobody is logged in at the start; LogIn logs the stand-in user in,
	/// LogOut logs out. RequestUser answers at once with the user's data as JSON:
	/// {"id": ..., "first_name": ..., "picture": {"data": {"url": ...}}}.
	/// </summary>
	public static class FacebookSession
	{
		public const string StandInUserId = "1000000001";
		/// <summary>A friend of the stand-in user who plays (server.json links a farm to this id).</summary>
		public const string StandInFriendId = "1000000002";

		private static readonly Dictionary<string, SocialUser> users = new Dictionary<string, SocialUser>();
		private static SocialUser loggedInUser;

		static FacebookSession()
		{
			Reset();
		}

		public static bool IsLoggedIn { get { return loggedInUser != null; } }

		/// <summary>The logged-in user's id, or empty.</summary>
		public static string UserId { get { return loggedInUser != null ? loggedInUser.Id : string.Empty; } }

		/// <summary>Logs the stand-in user in; answers whether the session is logged in.</summary>
		public static bool LogIn()
		{
			if (loggedInUser == null)
			{
				loggedInUser = users[StandInUserId];
			}
			return true;
		}

		public static void LogOut()
		{
			loggedInUser = null;
		}

		/// <summary>
		/// The data of the user with that id ("me" = the logged-in user). Needs a logged-in
		/// session; an unknown id answers with an error.
		/// </summary>
		public static void RequestUser(string userId, Action<IGraphResult> callback)
		{
			SocialUser user = null;
			string error = null;

			if (loggedInUser == null)
			{
				error = "Not logged in";
			}
			else if (userId == "me")
			{
				user = loggedInUser;
			}
			else if (userId == null || !users.TryGetValue(userId, out user))
			{
				error = "Unknown user: " + userId;
			}

			GraphResult result;
			if (user != null)
			{
				result = new GraphResult(JsonSerializer.Serialize(DataOf(user)), string.Empty);
			}
			else
			{
				var data = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } };
				result = new GraphResult(JsonSerializer.Serialize(data), error);
			}

			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>
		/// The logged-in user's friends (every other user the stand-in knows), answered at once as
		/// JSON: {"data": [{"id": ..., "first_name": ..., "picture": {"data": {"url": ...}}}, ...]}.
		/// </summary>
		public static void RequestFriends(Action<IGraphResult> callback)
		{
			List<object> friends = new List<object>();
			foreach (SocialUser user in users.Values)
			{
				if (loggedInUser != null && user != loggedInUser)
				{
					friends.Add(DataOf(user));
				}
			}
			string error = loggedInUser == null ? "Not logged in" : string.Empty;
			if (callback != null)
			{
				callback(new GraphResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "data", friends } }), error));
			}
		}

		// A user's data as the SDK answers them.
		private static Dictionary<string, object> DataOf(SocialUser user)
		{
			var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user.PictureUrl } } } };
			return new Dictionary<string, object> { { "id", user.Id }, { "first_name", user.FirstName }, { "picture", picture } };
		}

		/// <summary>Back to the start: logged out, only the stand-in user and the friend known.</summary>
		public static void Reset()
		{
			users.Clear();
			users[StandInUserId] = new SocialUser(StandInUserId, "Robin", "standin://social/1000000001/picture.png");
			users[StandInFriendId] = new SocialUser(StandInFriendId, "Bruno", "standin://social/1000000002/picture.png");
			loggedInUser = null;
		}

		private class GraphResult : IGraphResult
		{
			public GraphResult(string rawResult, string error)
			{
				RawResult = rawResult;
				Error = error;
			}

			public string RawResult { get; private set; }
			public string Error { get; private set; }
		}
	}
}
