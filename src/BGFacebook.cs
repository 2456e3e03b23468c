using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

/// <summary>
/// The game's side of the social sign-in: log-in and log-out, the player's first name and picture,
/// and other users' data for the roadside shop. Logging in asks the server for a farm saved for the
/// account ("facebook:" and the user's id); the reply goes to UIChooseFarm, which offers the choice.
/// </summary>
public class BGFacebook : MonoBehaviour
{
	public const string ACCOUNT_PREFIX = "facebook:";

	private string profileUserID = string.Empty;
	private string profileFirstName = string.Empty;
	private string profilePictureURL = string.Empty;

	public static BGFacebook Instance { get { return Singleton<BGFacebook>.Instance; } }

	/// <summary>The logged-in player's first name (empty when logged out).</summary>
	public string firstName
	{
		get
		{
			LoadProfile();
			return profileFirstName;
		}
	}

	/// <summary>The address of the logged-in player's picture (empty when logged out).</summary>
	public string pictureURL
	{
		get
		{
			LoadProfile();
			return profilePictureURL;
		}
	}

	public bool isLoggedIn()
	{
		return FacebookSession.IsLoggedIn;
	}

	/// <summary>
	/// Logs the player in; once logged in, reads the player's profile and asks the server for a
	/// farm saved for the account.
	/// </summary>
	public void Login()
	{
		if (isLoggedIn())
		{
			return;
		}

		if (!FacebookSession.LogIn())
		{
			Debug.LogWarning("BGFacebook: the log-in did not succeed");
			return;
		}

		LoadProfile();
		FacebookSession.RequestFriends(LoadFriends_Complete);
		BGClientHandler.get.LoadUserBySocial(ACCOUNT_PREFIX + FacebookSession.UserId, Network_LoadSavedFarm_Complete);
	}

	public void LogOut()
	{
		FacebookSession.LogOut();
		profileUserID = string.Empty;
		profileFirstName = string.Empty;
		profilePictureURL = string.Empty;
	}

	/// <summary>
	/// Asks for a user's first name and picture; the answer goes to the roadside shop
	/// (UIRoadsideShop.GetFacebookDataComplete). A failed request is only logged.
	/// </summary>
	public void GetFacebookUserData(string facebookID)
	{
		FacebookSession.RequestUser(facebookID, GetFacebookUserData_Complete);
	}

	private void GetFacebookUserData_Complete(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.LogWarning("BGFacebook: user data request failed: " + result.Error);
			return;
		}

		UIRoadsideShop.get.GetFacebookDataComplete(result);
	}

	/// <summary>
	/// Reads the logged-in player's first name and picture once per log-in.
	/// </summary>
	private void LoadProfile()
	{
		if (!isLoggedIn() || profileUserID == FacebookSession.UserId)
		{
			return;
		}

		FacebookSession.RequestUser("me", LoadProfile_Complete);
	}

	private void LoadProfile_Complete(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.LogWarning("BGFacebook: profile request failed: " + result.Error);
			return;
		}

		Dictionary<string, object> profile = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		if (profile == null)
		{
			return;
		}

		profileUserID = profile.ContainsKey("id") ? profile["id"].ToString() : FacebookSession.UserId;
		profileFirstName = profile.ContainsKey("first_name") ? profile["first_name"].ToString() : string.Empty;
		profilePictureURL = PictureURL(profile);
	}

	/// <summary>
	/// The address of a user's picture (picture.data.url), empty when the user has none.
	/// </summary>
	private static string PictureURL(Dictionary<string, object> user)
	{
		Dictionary<string, object> picture = user.ContainsKey("picture") ? user["picture"] as Dictionary<string, object> : null;
		Dictionary<string, object> pictureData = picture != null && picture.ContainsKey("data") ? picture["data"] as Dictionary<string, object> : null;
		return pictureData != null && pictureData.ContainsKey("url") ? pictureData["url"].ToString() : string.Empty;
	}

	/// <summary>
	/// The account's friends (id and picture) go to UserHandler, which lists those who play.
	/// </summary>
	private void LoadFriends_Complete(IGraphResult result)
	{
		Dictionary<string, object> answer = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		List<object> friends = answer != null && answer.ContainsKey("data") ? answer["data"] as List<object> : null;
		if (!string.IsNullOrEmpty(result.Error) || friends == null)
		{
			Debug.LogWarning("BGFacebook: friends request failed: " + result.Error);
			return;
		}

		Dictionary<string, string> friendPictures = new Dictionary<string, string>();
		foreach (object item in friends)
		{
			Dictionary<string, object> friend = item as Dictionary<string, object>;
			if (friend != null && friend.ContainsKey("id"))
			{
				friendPictures[friend["id"].ToString()] = PictureURL(friend);
			}
		}
		UserHandler.get.Facebook_UpdateUsers(friendPictures);
	}

	public void Network_LoadSavedFarm_Complete(object networkResponseData)
	{
		OfferSavedFarm(networkResponseData, isLoggedIn(), true);
	}

	/// <summary>
	/// The farm saved for a linked account (social or play services): UIChooseFarm offers it (or
	/// says none was found). Nothing is offered (false) when the account is no longer linked or the
	/// saved farm is the one being played.
	/// </summary>
	public static bool OfferSavedFarm(object networkResponseData, bool linked, bool isFacebook)
	{
		BGLoadingData.BGLoadingDataResponse response = networkResponseData as BGLoadingData.BGLoadingDataResponse;

		if (response == null || response.data == null || !linked
			|| (response.data.name.Count > 0 && response.login == UserHandler.get.data.GetLogin))
		{
			return false;
		}

		UIChooseFarm.get.cloudLogin = response.login;
		UIChooseFarm.get.cloudPass = response.pass;
		UIChooseFarm.get.isFacebook = isFacebook;
		UIChooseFarm.get.Network_LoadUser_Complete(response);
		return true;
	}
}
