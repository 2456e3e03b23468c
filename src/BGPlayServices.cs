using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's side of the play services: the player's connection, the achievement progress
/// reported to the services, the achievements' screen flags, and the link of the account with a
/// farm saved on the server. Connecting asks the server for the farm saved for the account
/// ("google:" and the player's id); the reply goes to UIChooseFarm, which offers the choice.
/// </summary>
public class BGPlayServices : MonoBehaviour
{
	/// <summary>
	/// The achievements already claimed (their IDs), kept per login in PlayerPrefs.
	/// </summary>
	public class AchievementsLoadingData
	{
		public List<string> id_achievement = new List<string>();
	}

	public const string ACCOUNT_PREFIX = "google:";
	private const string CLAIMED_ACHIEVEMENTS_KEY = "BGAchievementsClaimed_";

	/// <summary>
	/// Set when an achievement tier unlocks, so the achievements screen reloads when it opens.
	/// </summary>
	public bool achievementUpdated;

	/// <summary>
	/// Set by the achievements screen once the achievements were loaded.
	/// </summary>
	public bool achievementsLoaded;

	/// <summary>
	/// The groups with a tier unlocked and not yet claimed ("Harvest", ...).
	/// </summary>
	public List<string> newAchievements = new List<string>();

	/// <summary>
	/// True while the farm saved for the account is being asked for.
	/// </summary>
	public bool loadingSavedGames;

	private AchievementsLoadingData claimedAchievements;
	private string claimedAchievementsLogin;

	public static BGPlayServices Instance { get { return Singleton<BGPlayServices>.Instance; } }

	public AchievementsLoadingData achievementsFormLoadingData
	{
		get
		{
			string login = UserHandler.get.data.GetLogin;
			if (claimedAchievements == null || claimedAchievementsLogin != login)
			{
				claimedAchievements = new AchievementsLoadingData();
				claimedAchievementsLogin = login;
				string saved = PlayerPrefs.GetString(CLAIMED_ACHIEVEMENTS_KEY + login, string.Empty);
				foreach (string id in saved.Split(','))
				{
					if (!string.IsNullOrEmpty(id))
					{
						claimedAchievements.id_achievement.Add(id);
					}
				}
			}
			return claimedAchievements;
		}
	}

	public bool IsConnected()
	{
		return GooglePlayManager.Instance.IsConnected;
	}

	/// <summary>
	/// Signs the player in; once connected, asks the server for a farm saved for the account.
	/// </summary>
	public void Connect()
	{
		if (IsConnected())
		{
			return;
		}

		if (!GooglePlayManager.Instance.Connect())
		{
			Debug.LogWarning("BGPlayServices: the play services did not connect");
			return;
		}

		// The achievements of this player are loaded again by the screen.
		achievementsLoaded = false;
		LoadSavedGames();
	}

	public void Disconnect()
	{
		GooglePlayManager.Instance.Disconnect();
		achievementsLoaded = false;
	}

	/// <summary>
	/// Reports steps of an achievement to the play services; nothing is reported while the player
	/// is not connected.
	/// </summary>
	public void IncrementAchievement(string achievementID, int steps)
	{
		if (!IsConnected())
		{
			return;
		}

		GooglePlayManager.Instance.IncrementAchievement(achievementID, steps);
	}

	/// <summary>
	/// A claimed achievement: made sure it is unlocked on the play services, then, a frame later
	/// (when the screen has recorded the claim), the claimed IDs are saved for this login.
	/// </summary>
	public IEnumerator SendAchievementUnlocked(string achievementID)
	{
		if (IsConnected())
		{
			GPAchievement achievement = GooglePlayManager.Instance.GetAchievement(achievementID);
			if (achievement != null && achievement.State != AchievementState.Unlocked)
			{
				GooglePlayManager.Instance.UnlockAchievement(achievementID);
			}
		}

		yield return null;

		AchievementsLoadingData claimed = achievementsFormLoadingData;
		if (!claimed.id_achievement.Contains(achievementID))
		{
			claimed.id_achievement.Add(achievementID);
		}
		PlayerPrefs.SetString(CLAIMED_ACHIEVEMENTS_KEY + claimedAchievementsLogin, string.Join(",", claimed.id_achievement.ToArray()));
	}

	private void LoadSavedGames()
	{
		if (loadingSavedGames)
		{
			return;
		}

		loadingSavedGames = true;
		BGClientHandler.get.LoadUserBySocial(ACCOUNT_PREFIX + GooglePlayManager.Instance.PlayerId, Network_LoadSavedGames_Complete);
	}

	/// <summary>
	/// The farm saved for the account (BGFacebook.OfferSavedFarm); UIChooseFarm ends the loading when
	/// it offered one.
	/// </summary>
	public void Network_LoadSavedGames_Complete(object networkResponseData)
	{
		if (!BGFacebook.OfferSavedFarm(networkResponseData, IsConnected(), false))
		{
			loadingSavedGames = false;
		}
	}
}
