/*
 * Plays the tutorial's first step through clicks and drags, or by calling the planting event
 * directly, then checks the step, its speech and arrow, the progress report and the saved flag,
 * also across a restart.
 */
using GameServerStandIn;
using Xunit;

// J16: the tutorial's steps, with their speech and arrow, reported and saved.
public class TutorialTests : GameTest
{
	const string SpeechLabel = "UI Root/UITutorialSpeech/panel/ui_tutorial_speech_bubble/ui_tutorial_speech_label";

	static TutorialData Current { get { return TutorialHandler.get.currentTutorialData; } }

	[Fact]
	public void PlantingFinishesTheFirstStepWhichIsReportedSavedAndTheNextStarts()
	{
		Assert.Equal("1", Current.ID);
		Assert.Equal(LanguageHandler.get.data.GetText("tutorial_plant"), Label(SpeechLabel));
		Assert.True(TutorialGIArrow.get.visible);

		foreach (string field in new string[] { "Field_0", "Field_1", "Field_2" })
		{
			Click(field);
			Drag(Find("ITEM_[7001]"), Find(field));
		}

		// The next step starts some frames later, so it is polled.
		Assert.True(Until(() => Current != null && Current.ID == "2"), "the harvest step did not start");
		// The report names the finished step as its first argument.
		Assert.Contains(GameServer.Requests, r => r.command == GameServer.Commands.TutorialProgress && r.S(0) == "1");
		Assert.True(LocalStorageHandler.get.data.Data_Get().tutorialData.Find(t => t.ID == "1").Disabled);
		Assert.Equal(LanguageHandler.get.data.GetText("tutorial_harvest"), Label(SpeechLabel));
		NoErrors();
	}

	[Fact]
	public void ASecondLoadGoesOnFromTheSavedStep()
	{
		// The events that the fields send when they are planted.
		foreach (string field in new string[] { "Field_0", "Field_1", "Field_2" })
		{
			// Skips the UI; the step changes at once, as the next check shows.
			GameLogic.get.Update_Building_Inventory_Add("7001", field, 1);
		}
		Assert.Equal("2", Current.ID);

		Restart();
		Assert.True(Until(() => Current != null), "no step started again");

		Assert.Equal("2", Current.ID);
		// After restarting, step 1 stays disabled in the loaded data.
		Assert.True(TutorialHandler.get.tutorialsData.Find(t => t.ID == "1").Disabled);
		NoErrors();
	}
}
