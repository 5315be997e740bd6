/*
 * Builds a scene by hand, without Play: a BuildSettings object, a SlotController set to stage 2,
 * and an object holding the bonus game rate and score controllers. The engine is stepped until
 * both controllers report Initialized, then their values are read. The constructor gives each test
 * its own data folder and seeded Parse server before any object exists.
 */
using System;
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

// A stage's data controllers load the rows of the SlotController's stage, grouped by reel, once
// SlotController has added StageSlotDataController.
public class StageDataTests
{
	public StageDataTests()
	{
		Engine.persistentDataPath = Path.Combine(Path.GetTempPath(), "stage-data-" + Guid.NewGuid().ToString("N"));
		ParseServer.seedDirectory = Path.Combine(AppContext.BaseDirectory, "TestData", "parse");
		Engine.Reset();
		ParseServer.Restart();
	}

	[Fact]
	public void TheBonusGameTablesOfTheSlotControllersStageLoadByReel()
	{
		new GameObject("BuildSettings").AddComponent<BuildSettings>();
		GameObject stage = new GameObject("SlotController");
		// The object stays inactive while commonConfiguration is set, so the controller's startup
		// on activation already sees stage 2.
		stage.SetActive(false);
		stage.AddComponent<SlotController>().commonConfiguration = new SlotCommonConfiguration { stageNumber = 2 };
		stage.SetActive(true);
		GameObject slotData = new GameObject("SlotData");
		BonusGameRateController rates = slotData.AddComponent<BonusGameRateController>();
		BonusGameScoreController scores = slotData.AddComponent<BonusGameScoreController>();

		// Stepped at most 100 frames; the checks run even if loading never finishes.
		for (int frame = 0; frame < 100 && !(rates.Initialized() && scores.Initialized()); frame++)
			Engine.Step();

		Assert.Equal(2, StageSlotDataController.instance.stageNumber);
		Assert.Equal(3, rates.GetSelectCount(1));
		Assert.Equal(4, rates.GetSelectCount(2));
		Assert.Equal(700, scores.GetScoreBySelectedCount(1, EnumStripType.NORMAL_ROW, 3).Score);
		Assert.Equal(500, scores.GetScoreBySelectedCount(1, EnumStripType.CHANCE_GREEN, 3).Score);

		UnityEngine.Object.Destroy(stage);
		UnityEngine.Object.Destroy(slotData);
		Engine.Step();
	}
}
