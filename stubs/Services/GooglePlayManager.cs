// Stand-in for the play-services plugin (player sign-in and achievements): GooglePlayManager, GPAchievement, GooglePlayResult, AchievementState.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public enum AchievementState
{
	Revealed,
	Unlocked
}

/// <summary>
/// One achievement of the signed-in player: its ID, name, description, state and the steps done
/// of the steps needed.
/// </summary>
public class GPAchievement
{
	public string Id { get; private set; }
	public string Name { get; private set; }
	public string Description { get; private set; }
	public AchievementState State { get; internal set; }
	public int CurrentSteps { get; internal set; }
	public int TotalSteps { get; private set; }

	public GPAchievement(string id, string name, string description, int totalSteps)
	{
		Id = id;
		Name = name;
		Description = description;
		TotalSteps = totalSteps;
		State = AchievementState.Revealed;
	}
}

/// <summary>The outcome of a request to the play services.</summary>
public class GooglePlayResult
{
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool success, string message)
	{
		isSuccess = success;
		this.message = message;
	}
}

/// <summary>
/// The play services. Disconnected at the start; Connect signs the stand-in player in. The
/// achievements (IDs, names, descriptions, steps needed) are those of the game's achievement file
/// (Resources "Data/achievements"); the steps reported are kept until ResetInstance. Requests
/// answer at once.
/// </summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public const string StandInPlayerId = "stand-in-player";

	/// <summary>Where the achievement definitions are read from (a Resources path).</summary>
	public const string AchievementsResource = "Data/achievements";

	/// <summary>Raised by LoadAchievements with its outcome.</summary>
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;

	private List<GPAchievement> achievements;

	public bool IsConnected { get; private set; }

	/// <summary>The signed-in player's id, or empty.</summary>
	public string PlayerId { get { return IsConnected ? StandInPlayerId : string.Empty; } }

	/// <summary>Signs the stand-in player in; answers whether the services are connected.</summary>
	public bool Connect()
	{
		IsConnected = true;
		return true;
	}

	public void Disconnect()
	{
		IsConnected = false;
	}

	/// <summary>The player's achievements as last loaded (every one, in the file's order).</summary>
	public List<GPAchievement> Achievements
	{
		get { return new List<GPAchievement>(Definitions()); }
	}

	/// <summary>The achievement with that ID, or null.</summary>
	public GPAchievement GetAchievement(string id)
	{
		return Definitions().Find(a => a.Id == id);
	}

	/// <summary>Raises ActionAchievementsLoaded: a success when connected, a failure otherwise.</summary>
	public void LoadAchievements()
	{
		GooglePlayResult result = IsConnected
			? new GooglePlayResult(true, "Achievements loaded")
			: new GooglePlayResult(false, "Not connected to the play services");

		Action<GooglePlayResult> handler = ActionAchievementsLoaded;
		if (handler != null)
		{
			handler(result);
		}
	}

	/// <summary>
	/// Adds steps to an achievement (needs a connection). Steps stop at TotalSteps, where the
	/// achievement unlocks. Answers whether the achievement is known and the steps were taken.
	/// </summary>
	public bool IncrementAchievement(string id, int steps)
	{
		GPAchievement achievement = GetAchievement(id);
		if (!IsConnected || achievement == null || steps <= 0)
		{
			return false;
		}

		if (achievement.State != AchievementState.Unlocked)
		{
			achievement.CurrentSteps = Math.Min(achievement.TotalSteps, achievement.CurrentSteps + steps);
			if (achievement.CurrentSteps >= achievement.TotalSteps)
			{
				achievement.State = AchievementState.Unlocked;
			}
		}
		return true;
	}

	/// <summary>Unlocks an achievement at once, with all its steps (needs a connection).</summary>
	public bool UnlockAchievement(string id)
	{
		GPAchievement achievement = GetAchievement(id);
		if (!IsConnected || achievement == null)
		{
			return false;
		}

		achievement.CurrentSteps = achievement.TotalSteps;
		achievement.State = AchievementState.Unlocked;
		return true;
	}

	/// <summary>Back to the start: a new, disconnected instance and no listeners.</summary>
	public static void ResetStandIn()
	{
		ActionAchievementsLoaded = null;
		ResetInstance();
	}

	private List<GPAchievement> Definitions()
	{
		if (achievements == null)
		{
			achievements = ReadAchievementFile();
		}
		return achievements;
	}

	/// <summary>
	/// The rows of the achievement file: ID, Name, DescriptionID (the description) and the first
	/// Exp value (the steps needed, at least 1).
	/// </summary>
	private static List<GPAchievement> ReadAchievementFile()
	{
		List<GPAchievement> list = new List<GPAchievement>();
		TextAsset asset = Resources.Load<TextAsset>(AchievementsResource);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogWarning("Play services stand-in: no achievement file at Resources/" + AchievementsResource);
			return list;
		}

		XDocument document = XDocument.Parse(asset.text);
		foreach (XElement row in document.Root.Elements())
		{
			string id = (string)row.Element("ID");
			string name = (string)row.Element("Name");
			if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(name))
			{
				continue;
			}

			int totalSteps = 1;
			XElement exp = row.Element("Exp");
			if (exp != null)
			{
				foreach (XElement value in exp.Elements())
				{
					int steps;
					if (int.TryParse(value.Value.Trim(), out steps))
					{
						totalSteps = Math.Max(1, steps);
					}
					break;
				}
			}

			list.Add(new GPAchievement(id, name, (string)row.Element("DescriptionID") ?? string.Empty, totalSteps));
		}
		return list;
	}
}
