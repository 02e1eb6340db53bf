/*
 * Plays the stage 4 boss fight and then the stage 5 final boss fight in one session, sampling boss
 * state in a callback passed to Play.Survive and asserting on what it recorded once the clear
 * popup shows. The second test spawns a middle boss from its creator prefab and hits its weak
 * points directly to check exact hp and phase changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	[Fact]
	public void MiddleBossAndFinalBossFightToTheClear ()
	{
		Game.Start();
		ProjectData.currentStage = 5;
		Play.Do("call StageManager StartStage 4", "wait 1");
		bool marks = false, phase = false;
		// Starts at 1, the full height of the hp bar; the callback keeps the smallest y scale it
		// sees, and that must end under half.
		float lowestHp = 1;
		Play.Survive(80, () => Play.Active("PopupGameClear"), () => {
			GameObject boss = GameObject.FindGameObjectWithTag("Boss");
			if (boss == null) return;
			lowestHp = Mathf.Min(lowestHp, boss.GetComponent<Boss>().progressHp.transform.localScale.y);
			phase |= boss.transform.Find("effectPhaseMode").gameObject.activeSelf;
			marks |= Host.Objects().Any(g => g.name == "weakPointMark(Clone)" && g.GetComponent<TrackingPosition>().refTransform != null);
			GameObject weak = boss.GetComponent<Boss>().weakPoint.FirstOrDefault(w => w != null);
			// The fighter is set to the x of the first weak point still present, at z 5.
			if (weak != null) Play.Fighter().transform.position = new Vector3(weak.transform.position.x, 0, 5);
		});
		Assert.True(Play.Active("PopupAppearBoss"));
		Assert.True(marks);
		Assert.True(phase);
		Assert.True(lowestHp < 0.5f);
		Assert.True(Play.Active("PopupGameClear"));
		Assert.Equal(1, ProjectData.destoriedBoss);

		Play.Do("wait 5", "call GameManager GotoLobbyNormalGame", "wait 3", "call StageManager StartStage 5", "wait 1");
		int[] order = new int[4];
		int seen = 0;
		Play.Survive(150, () => Play.Active("PopupGameClear"), () => {
			GameObject final = GameObject.Find("bossFinal(Clone)");
			if (final == null) return;
			GameObject[] parts = final.GetComponent<BossFinal>().parts;
			// Appends a part index when that part is active and differs from the last one
			// recorded, so a part staying active adds nothing and order lists the parts in the
			// sequence they turned on.
			for (int i = 0; i < 4; i++) if (parts[i].activeSelf && (seen == 0 || order[seen - 1] != i)) order[seen++] = i;
		});
		Assert.Equal(new[] { 0, 1, 2, 3 }, order);
		Assert.True(Play.Active("PopupGameClear"));
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void WeakPointDamageLowersTheBossHpAndBelowAFifthStartsTheLastPhase ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 2");
		GameObject prefab = GameObject.Find("EnemyManager").GetComponent<EnemyManager>().eCreatorMiddleBoss.GetComponent<EnemyCreator>().enemyStatus[0].enemyObject;
		Boss boss = ((GameObject)Object.Instantiate(prefab, new Vector3(30, 0, 50), Quaternion.identity)).GetComponent<Boss>();
		Play.Fighter().transform.position = new Vector3(-25, 0, 5);
		Play.Do("wait 7");
		// Steps at most 16 * 60 = 960 frames waiting for the phase effect.
		for (int i = 0; i < 16 * 60 && !boss.transform.Find("effectPhaseMode").gameObject.activeSelf; i++) Host.Step();
		Assert.True(boss.transform.Find("effectPhaseMode").gameObject.activeSelf);
		Play.Do("wait 10.1");
		BossWeakPoint[] weak = boss.weakPoint.Select(w => w.GetComponent<BossWeakPoint>()).ToArray();
		weak[0].ApplyDamage(500);
		// 500 of 3000 hp gives a bar of 1 - 500/3000 ≈ 0.833, compared to three decimals.
		Assert.Equal(1 - 500f / 3000, boss.progressHp.transform.localScale.y, 3);
		Assert.False(boss.transform.Find("effectPhaseMode").gameObject.activeSelf);

		weak[0].ApplyDamage(499);
		weak[1].ApplyDamage(999);
		Assert.False(boss.transform.Find("effectPhaseMode").gameObject.activeSelf);
		// Damage so far is 500 + 499 + 999 = 1998, leaving 1002 of 3000; this 500 brings it to
		// 502, under the 600 that a fifth of 3000 is, and the phase effect must turn on.
		weak[2].ApplyDamage(500);
		Assert.True(boss.transform.Find("effectPhaseMode").gameObject.activeSelf);
		Assert.Equal(new Color(0.94f, 0.39f, 0.9f, 1), boss.materialBoss.color);

		weak[0].ApplyDamageBomb();
		weak[0].ApplyDamageBomb();
		weak[1].ApplyDamageBomb();
		Host.Step();
		Assert.True(boss);
	}
}
