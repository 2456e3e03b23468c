using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J17: the effects on the map, the water splash and the lily.
public class MapLifeTests : GameTest
{
	static List<Transform> Effects(string type)
	{
		return GameObjectHandler.get.VFXObjectParent.transform.Cast<Transform>().Where(t => t.name == type).ToList();
	}

	[Fact]
	public void EffectsAreMadeAsTheDataSaysAndWander()
	{
		List<VFXTypeData> rows = new XMLManager<VFXTypeData>().Load(StaticData.GAME_VFX_DATA_FILE_NAME).Where(r => r.Type != TypesData.VFX_TYPE_WATER_SPLASH).ToList();
		Assert.Equal(4, rows.Count);
		Dictionary<Transform, Vector3> before = new Dictionary<Transform, Vector3>();
		foreach (VFXTypeData row in rows)
		{
			Assert.Equal(row.GenerateCount, Effects(row.Type).Count);
			Effects(row.Type).ForEach(t => before[t] = t.localPosition);
		}

		Frames(0.5f);
		foreach (VFXTypeData row in rows)
		{
			foreach (Transform effect in Effects(row.Type))
			{
				Vector3 p = effect.localPosition;
				Assert.NotEqual(before[effect], p);
				if (row.Type == TypesData.VFX_TYPE_CLOUD)
				{
					// A cloud drifts on the diagonal through its start.
					Assert.Equal(before[effect].x + before[effect].y, p.x + p.y, 2);
				}
				else
				{
					Assert.InRange(p.x, row.BorderLeftUp.x, row.BorderLeftUp.y);
					Assert.InRange(p.y, row.BorderRightDown.x, row.BorderRightDown.y);
				}
			}
		}

		Click("Map/vfx_water_target");
		Assert.Single(GameObjectHandler.get.VFXObjectParent.transform.Cast<Transform>(), t => t.name.StartsWith("vfx_water_splash"));
		NoErrors();
	}

	[Fact]
	public void TappedLilyGivesXpAndComesBackAtTheServersTime()
	{
		// A returning player whose lily is due; the server's next time is a second away.
		GameServer.Config.lily.minSeconds = GameServer.Config.lily.maxSeconds = 1;
		Farm.lilyAt = GameServer.NowMs() + 300;
		Restart();
		Lily lily = MapLifeHandler.get.lilyObject.GetComponent<Lily>();
		Assert.True(Until(() => lily.clickable));
		int xp = LevelHandler.get.Experience;

		Click(lily.gameObject);
		Assert.True(Until(() => LevelHandler.get.Experience == xp + LevelHandler.get.Level));
		Assert.Contains(GameServer.Requests, r => r.command == GameServer.Commands.Lily);

		// The tapped lily drifts on past the server's time; it comes back when the drift ends.
		Time.timeScale = 50f;
		Assert.True(Until(() => lily.clickable && lily.gameObject.activeSelf));
		NoErrors();
	}
}
