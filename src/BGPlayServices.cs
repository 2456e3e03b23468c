using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The game's side of the play services: the player's connection, the achievement progress
/// reported to the services, the achievements' screen flags, and the link of the account with a
/// farm saved on the server. Connecting asks the server for the farm saved for the account
/// ("google:" and the player's id); the reply goes to UIChooseFarm, which offers the choice.
/// </summary>
public class BGPlayServices : MonoBehaviour
{
	/// <summary>
	/// The achievements already claimed on the farm (their IDs), as the server sends them with the
	/// farm's loading data.
	/// </summary>
	[ProtoContract()]
	public class AchievementsLoadingData
	{
		[ProtoMember(1)]
		public List<string> id_achievement = new List<string>();
	}

	public const string ACCOUNT_PREFIX = "google:";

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

	public static BGPlayServices Instance { get { return Singleton<BGPlayServices>.Instance; } }

	/// <summary>
	/// The claimed achievements of the farm's loading data (GameLogic.loadingData); the
	/// achievements screen adds the ones it claims.
	/// </summary>
	public AchievementsLoadingData achievementsFormLoadingData
	{
		get { return GameLogic.get.loadingData.achievements; }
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
		LoadNewAchievements();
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
	/// A claimed achievement: made sure it is unlocked on the play services, and sent to the server
	/// with the rubies the screen paid for it (the tier's level, UIAchievements.AchievementFromGP).
	/// </summary>
	public IEnumerator SendAchievementUnlocked(string achievementID)
	{
		GPAchievement achievement = GooglePlayManager.Instance.GetAchievement(achievementID);
		if (IsConnected())
		{
			if (achievement != null && achievement.State != AchievementState.Unlocked)
			{
				GooglePlayManager.Instance.UnlockAchievement(achievementID);
			}
		}

		BGClientHandler.get.AchievementClaim(achievementID, UIAchievements.get.AchievementFromGP(achievement).Level, UIConnectionLost.Network_Command_Complete);
		yield break;
	}

	/// <summary>
	/// Adds to newAchievements every group with a tier that the play services report unlocked and
	/// that is not claimed (as UIAchievements.UI_HighlightAchievement counts them), and lets the
	/// shells glow for them; nothing while the player is not connected.
	/// </summary>
	public void LoadNewAchievements()
	{
		if (!IsConnected())
		{
			return;
		}

		foreach (GPAchievement achievement in GooglePlayManager.Instance.Achievements)
		{
			string group = achievement.Name.Remove(achievement.Name.Length - 2);
			if (achievement.State == AchievementState.Unlocked && !achievementsFormLoadingData.id_achievement.Contains(achievement.Id) && !newAchievements.Contains(group))
			{
				newAchievements.Add(group);
			}
		}
		UIAchievements.get.HighlightShells();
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
