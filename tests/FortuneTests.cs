using GameServerStandIn;
using UnityEngine;
using Xunit;

// J11: the fortune cube on the map, its nine prize boxes and the paid tries.
public class FortuneTests : GameTest
{
	static UIFortuneBox Fortune { get { return UIFortuneBox.get; } }

	// Enough rubies for the tries of a full round.
	protected override void BeforeStart() { GameServer.Config.newFarm.rubies = 200; }

	public FortuneTests()
	{
		Assert.True(Until(() => GameObject.Find("UI Root/UIFortuneBox/fortuneCube") != null), "the cube did not open");
	}

	// Every box of the server's round holds this prize, so the server's draw is known.
	static void Prizes(string type)
	{
		foreach (FortuneBoxState box in Farm.fortune.boxes) box.type = type;
	}

	static void OpenBox(int i)
	{
		Click(Fortune.fortuneBoxObjects[i]);
		Frames(0.2f);
	}

	// The first tap on the try button only asks to tap again.
	static void BuyTry()
	{
		Click("UI Root/UIFortuneBox/panel/ui_send_button");
		Click("UI Root/UIFortuneBox/panel/ui_send_button");
	}

	[Fact]
	public void TappingTheCubeAndABoxCreditsItsBooster()
	{
		Prizes("7201");
		int axes = Count("7201");

		Click("UI Root/UIFortuneBox/fortuneCube");
		Assert.True(Fortune.visible);
		OpenBox(4);

		Assert.Equal(axes + 1, Count("7201"));
		Assert.Equal(axes + 1, Farm.Item("7201"));
		Assert.Equal("2", Label("UI Root/UIFortuneBox/panel/ui_send_button/ruby_cost_label"));
		// The try button pulses between its size and 1.15 times it.
		Frames(2.2f);
		Assert.InRange(Find("UI Root/UIFortuneBox/panel/ui_send_button").transform.localScale.x, 1f, 1.151f);
		NoErrors();
	}

	[Fact]
	public void TheStarBoxCreditsItsGold()
	{
		Prizes("star");
		int gold = ResourceHandler.get.Gold;

		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(0);

		int won = int.Parse(Label("UI Root/UIFortuneBox/panel/rewardLabel"));
		Assert.Equal(Label("UI Root/UIFortuneBox/panel/starsLabels_0"), won.ToString());
		Assert.True(Until(() => ResourceHandler.get.Gold == gold + won), "the gold was not credited");
		Assert.Equal(Farm.gold, ResourceHandler.get.Gold);
		NoErrors();
	}

	[Fact]
	public void AWonDecorationGoesToTheStore()
	{
		Prizes("6001");
		int stored = BuildingHandler.get.data.DeletedDecorBuildingCountByID("6001");

		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(2);

		Assert.Equal(stored + 1, BuildingHandler.get.data.DeletedDecorBuildingCountByID("6001"));
		Assert.Single(Farm.storedDecor.FindAll(d => d.id == "6001"));
		NoErrors();
	}

	[Fact]
	public void APaidTryChargesTheIterationInRubies()
	{
		// Each open restarts the cube's time: the third open comes after the first one's time and grace.
		GameServer.Config.fortune.openSeconds = 1;
		Prizes("7201");
		int rubies = ResourceHandler.get.Ruby;
		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(0);

		// The first tap only asks to tap again.
		Click("UI Root/UIFortuneBox/panel/ui_send_button");
		Assert.Equal(rubies, ResourceHandler.get.Ruby);
		Click("UI Root/UIFortuneBox/panel/ui_send_button");
		Assert.Equal(rubies - 2, ResourceHandler.get.Ruby);

		int axes = Count("7201");
		Frames(1.5f);
		OpenBox(1);
		Assert.Equal(axes + 1, Count("7201"));
		Assert.Equal(rubies - 2, Farm.rubies);
		Assert.Equal("3", Label("UI Root/UIFortuneBox/panel/ui_send_button/ruby_cost_label"));

		BuyTry();
		Frames(1.5f);
		OpenBox(2);
		Assert.Equal(axes + 2, Count("7201"));
		Assert.Equal(rubies - 5, Farm.rubies);
		NoErrors();
	}

	[Fact]
	public void TheRoundAfterAFullRoundOpensAfterABoughtTry()
	{
		Prizes("7201");
		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(0);
		for (int i = 1; i < 9; i++) { BuyTry(); OpenBox(i); }

		// The boxes fly out and the next round loads while the cube is open: the try button is on.
		Assert.True(Until(() => Label("UI Root/UIFortuneBox/panel/ui_send_button/ruby_cost_label") == "1"), "the next round did not load");
		Assert.True(Find("UI Root/UIFortuneBox/panel/ui_send_button").GetComponent<BoxCollider>().enabled);
		Prizes("7201");
		int axes = Count("7201"), rubies = ResourceHandler.get.Ruby;
		BuyTry();
		// The bought try shuffles the boxes; they take taps again when it ends.
		Assert.True(Until(() => Fortune.fortuneBoxObjects[4].GetComponent<BoxCollider>().enabled, 8f), "the boxes stayed locked");
		OpenBox(4);
		Assert.Equal(axes + 1, Count("7201"));
		Assert.Equal(rubies - 1, ResourceHandler.get.Ruby);
		Assert.Equal(rubies - 1, Farm.rubies);
		NoErrors();
	}

	[Fact]
	public void AReloadedOpenCubeClosesAtTheServersTime()
	{
		GameServer.Config.fortune.openSeconds = 3;
		Prizes("7201");
		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(0);

		Application.LoadLevel("Main");
		Frames(0.2f);
		Assert.True(Until(() => GameStarted && GameObject.Find("UI Root/UIFortuneBox/fortuneCube") != null), "the open cube did not show");
		Assert.True(Until(() => GameObject.Find("UI Root/UIFortuneBox/fortuneCube") == null, 5f), "the cube did not close");
		NoErrors();
	}

	[Fact]
	public void TooFewRubiesForATryOpenTheStore()
	{
		Prizes("7201");
		Click("UI Root/UIFortuneBox/fortuneCube");
		OpenBox(0);
		ResourceHandler.get.data.RemoveRuby(ResourceHandler.get.Ruby - 1);

		Click("UI Root/UIFortuneBox/panel/ui_send_button");
		Click("UI Root/UIFortuneBox/panel/ui_send_button");

		Assert.True(UIInAppPurchase.get.visible);
		Assert.Equal(1, ResourceHandler.get.Ruby);
		NoErrors();
	}
}
