using UnityEngine;
using Xunit;

// what every mini game shares, tried on the roller coaster: generic bonuses, pause, the lite cut
public class MiniGameTests
{
	[Fact]
	public void ACaughtBonusGoesToTheCameraAndItsTapSlowsTimeThatEasesBack()
	{
		Runner runner = GameRollerCoasterTests.Contact(true);
		GAME_RollerCoaster scrptGame = runner.Find("GAME_RollerCoaster").GetComponent<GAME_RollerCoaster>();
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow };
		scrptGame.fGenericBonusApparitionChance = 1f;
		scrptGame.fTimerPopBonus = 0f;
		runner.Click(834, 120);
		runner.Click(834, 120);
		runner.Wait(7.5f);
		scrptGame.fTimerPopBonus = 1000f;
		runner.Frames(1);
		int iBonus = 0;
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonus>() != null) iBonus++;
		Assert.Equal(2, iBonus);

		AiBonus scrptReady = null;
		for (int i = 0; i < 10 && scrptReady == null; i++)
		{
			runner.Tap("Target");
			foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonus>() != null && go.GetComponent<AiBonus>().bReady) scrptReady = go.GetComponent<AiBonus>();
		}
		Assert.Equal(1f, Time.timeScale);
		Vector3 v = Camera.main.WorldToScreenPoint(scrptReady.transform.position);
		runner.Click(v.x, v.y);
		runner.Wait(1f);
		Assert.InRange(Time.timeScale, 0.5f, 0.6f);
		runner.Wait(12f);
		Assert.Equal(1f, Time.timeScale);
	}
}
