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
	/// The stand-in session. Nobody is logged in at the start; LogIn logs the stand-in user in
	/// (unless a test made log-ins fail), LogOut logs out. RequestUser answers at once with the
	/// user's data as JSON: {"id": ..., "first_name": ..., "picture": {"data": {"url": ...}}}.
	/// </summary>
	public static class FacebookSession
	{
		public const string StandInUserId = "1000000001";
		public const string StandInFirstName = "Robin";
		public const string StandInPictureUrl = "standin://social/1000000001/picture.png";
		/// <summary>A friend of the stand-in user who plays (server.json links a farm to this id).</summary>
		public const string StandInFriendId = "1000000002";

		private static readonly Dictionary<string, SocialUser> users = new Dictionary<string, SocialUser>();
		private static SocialUser loggedInUser;

		/// <summary>Test hook: when false, a log-in is refused (as if the player cancelled it).</summary>
		public static bool LogInAvailable = true;

		/// <summary>Every request made (the user id asked for), for tests.</summary>
		public static readonly List<string> Requests = new List<string>();

		static FacebookSession()
		{
			Reset();
		}

		public static bool IsLoggedIn { get { return loggedInUser != null; } }

		/// <summary>The logged-in user's id, or empty.</summary>
		public static string UserId { get { return loggedInUser != null ? loggedInUser.Id : string.Empty; } }

		/// <summary>The stand-in user (who logs in).</summary>
		public static SocialUser StandInUser { get { return users[StandInUserId]; } }

		/// <summary>Logs the stand-in user in; answers whether the session is logged in.</summary>
		public static bool LogIn()
		{
			if (loggedInUser == null && LogInAvailable)
			{
				loggedInUser = users[StandInUserId];
			}
			return loggedInUser != null;
		}

		public static void LogOut()
		{
			loggedInUser = null;
		}

		/// <summary>
		/// Test hook: makes another user known (for example a friend who bought in the shop), so
		/// a request for that id answers with these data.
		/// </summary>
		public static void AddUser(string id, string firstName, string pictureUrl)
		{
			users[id] = new SocialUser(id, firstName, pictureUrl);
		}

		/// <summary>
		/// The data of the user with that id ("me" = the logged-in user). Needs a logged-in
		/// session; an unknown id answers with an error.
		/// </summary>
		public static void RequestUser(string userId, Action<IGraphResult> callback)
		{
			Requests.Add(userId);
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
				var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user.PictureUrl } } } };
				var data = new Dictionary<string, object> { { "id", user.Id }, { "first_name", user.FirstName }, { "picture", picture } };
				result = new GraphResult(JsonSerializer.Serialize(data), string.Empty);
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
			Requests.Add("me/friends");
			List<object> friends = new List<object>();
			foreach (SocialUser user in users.Values)
			{
				if (loggedInUser != null && user != loggedInUser)
				{
					var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user.PictureUrl } } } };
					friends.Add(new Dictionary<string, object> { { "id", user.Id }, { "first_name", user.FirstName }, { "picture", picture } });
				}
			}
			string error = loggedInUser == null ? "Not logged in" : string.Empty;
			if (callback != null)
			{
				callback(new GraphResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "data", friends } }), error));
			}
		}

		/// <summary>Back to the start: logged out, only the stand-in user and the friend known.</summary>
		public static void Reset()
		{
			users.Clear();
			users[StandInUserId] = new SocialUser(StandInUserId, StandInFirstName, StandInPictureUrl);
			users[StandInFriendId] = new SocialUser(StandInFriendId, "Bruno", "standin://social/1000000002/picture.png");
			loggedInUser = null;
			LogInAvailable = true;
			Requests.Clear();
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
