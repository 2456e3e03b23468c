using UnityEngine;
using Xunit;

// J12: achievement progress, the unlock banner, the list and the rubies a claim pays.
public class AchievementTests : GameTest
{
	const string Shells = "BuildingHandler/buildingsParent/Achievements";

	public AchievementTests()
	{
		GooglePlayManager.Instance.Connect();
	}

	// What a collect from a building or an animal reports, as often as the harvest tier needs.
	static void Harvest(string tier)
	{
		for (int i = GooglePlayManager.Instance.GetAchievement(tier).TotalSteps; i > 0; i--) AchievementHandler.get.Inventory(true, "7061", 1);
	}

	// The shells glow while an unlocked tier is not claimed.
	static bool Glowing() { return Find(Shells).GetComponent<BuildingTypeSpecialBuilding>().highlighted; }

	static GameObject HarvestRow()
	{
		return UIAchievements.get.FindAchievementPrefabByName("Harvest");
	}

	[Fact]
	public void ProgressUnlocksATierAndShowsTheBanner()
	{
		// Nothing is counted or announced while the play services are not connected.
		GooglePlayManager.Instance.Disconnect();
		Harvest("ach_harvest_1");
		Assert.False(UIAchievementUnlocked.get.visible);
		GooglePlayManager.Instance.Connect();

		Harvest("ach_harvest_1");

		Assert.Equal(AchievementState.Unlocked, GooglePlayManager.Instance.GetAchievement("ach_harvest_1").State);
		Assert.True(UIAchievementUnlocked.get.visible);
		Assert.Equal("Harvest_1", UIAchievementUnlocked.get.achievementNameLabel.text);
		NoErrors();
	}

	[Fact]
	public void AClaimPaysOnceAndASecondPaysNothing()
	{
		Harvest("ach_harvest_1");
		int rubies = ResourceHandler.get.Ruby;

		Click(Shells);
		Assert.True(UIAchievements.get.visible);
		GameObject claim = HarvestRow().transform.FindChild("achievement_claim_reward").gameObject;
		Assert.True(claim.activeSelf);
		Assert.Equal("1", HarvestRow().transform.FindChild("achievement_item_label_ruby").GetComponent<UILabel>().text);

		Click(claim);
		Assert.True(Until(() => ResourceHandler.get.Ruby == rubies + 1), "the claim paid nothing");
		Assert.False(claim.activeSelf);

		UIAchievements.get.UI_Claim_Reward("ach_harvest_2");
		Frames(2f);
		Assert.Equal(rubies + 1, ResourceHandler.get.Ruby);

		// The tier still locked at those claims is paid once it unlocks.
		UIAchievements.get.UI_DoHide();
		Harvest("ach_harvest_2");
		Click(Shells);
		Click(HarvestRow().transform.FindChild("achievement_claim_reward").gameObject);
		Assert.True(Until(() => ResourceHandler.get.Ruby == rubies + 3), "the second tier was not paid");
		NoErrors();
	}

	[Fact]
	public void AReachedTierAndAClaimWithItsRubiesOutlastARestart()
	{
		Harvest("ach_harvest_1");
		int rubies = ResourceHandler.get.Ruby;
		Assert.True(Glowing());

		Restart();
		Assert.True(Glowing());
		// A friend's map is shown, then the player's own again.
		Click("UI Root/UIFriends/ui_friends_button_open");
		Click("UI Root/UIFriends/panel/uiFriendsContentViewParents_3/uiFriendsContentPanels_3/ui_friends_item_friend_anna");
		Assert.True(Until(() => UIUserMap.get.visible));
		Click("UI Root/UIUserMap/panel/ui_user_map_button_home");
		Assert.True(Until(() => BuildingHandler.get.BuildingsOnMap.ContainsKey("Achievements")));
		Assert.True(Glowing());
		Click(Shells);
		GameObject claim = HarvestRow().transform.FindChild("achievement_claim_reward").gameObject;
		Assert.True(claim.activeSelf);
		Click(claim);
		Assert.True(Until(() => Farm.rubies == rubies + 1), "the server did not pay the claim");
		Assert.False(Glowing());

		Restart();
		Assert.Equal(rubies + 1, ResourceHandler.get.Ruby);
		Click(Shells);
		Assert.False(HarvestRow().transform.FindChild("achievement_claim_reward").gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void ScrollingOverARowClaimsNothing()
	{
		Harvest("ach_harvest_1");
		int rubies = ResourceHandler.get.Ruby;
		Click(Shells);
		GameObject other = UIAchievements.get.FindAchievementPrefabByName("Orders");

		Drag(HarvestRow(), other);
		Frames(1f);

		Assert.Equal(rubies, ResourceHandler.get.Ruby);
		Assert.True(HarvestRow().transform.FindChild("achievement_claim_reward").gameObject.activeSelf);
		NoErrors();
	}
}
