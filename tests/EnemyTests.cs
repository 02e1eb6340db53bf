/*
 * Spawns enemies from the EnemyManager's creator prefabs and checks movement, items, bullet
 * levels, death counting, hp by stage, damage over time, piercing and wingman loss. Prefab finds a
 * creator by field name through reflection, Spawn instantiates its enemyObject turned 180 degrees
 * about y, and StartStage calls Game.Start again with the chosen fighter and level set before each
 * scenario. Tests then advance time with Play.Do waits or Host.Step and assert on hp, ProjectData
 * counters or which objects still exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// creator must name a public instance field of EnemyManager holding a creator object; any
	/// other name makes GetField return null and the next call throw.
	/// </summary>
	static GameObject Prefab (string creator, int no)
	{
		EnemyManager m = GameObject.Find("EnemyManager").GetComponent<EnemyManager>();
		GameObject c = (GameObject)typeof(EnemyManager).GetField(creator).GetValue(m);
		return c.GetComponent<EnemyCreator>().enemyStatus[no].enemyObject;
	}

	static GameObject Spawn (string creator, int no, float x, float z)
	{
		// Euler(0, 180, 0) turns the enemy's forward from +z to -z; y is always 0.
		return (GameObject)Object.Instantiate(Prefab(creator, no), new Vector3(x, 0, z), Quaternion.Euler(0, 180, 0));
	}

	/// <summary>
	/// fighter is 1-based; currentStage 5 and level 2 for that fighter are set before the stage
	/// starts, so calling this again switches fighters.
	/// </summary>
	static void StartStage (int stage, int fighter = 1)
	{
		Game.Start();
		ProjectData.currentStage = 5;
		ProjectData.fighterLevel[fighter - 1] = 2;
		ProjectData.fighterSelect = fighter;
		if (stage == 1) Play.FirstGame();
		else Play.Do("call StageManager StartStage " + stage);
		Play.Do("wait 1");
	}

	[Fact]
	public void EveryEnemyOfTheStagesMovesAndAttacks ()
	{
		Dictionary<string, Vector3> first = new Dictionary<string, Vector3>();
		HashSet<string> moved = new HashSet<string>(), seen = new HashSet<string>();
		// Entries are keyed by name, so objects sharing a name share one stored position; a name
		// counts as moved when the stored position differs from the current one, which two
		// different objects with that name can also cause.
		System.Action watch = () => {
			foreach (GameObject g in Host.Objects().Where(g => g.activeInHierarchy)) {
				seen.Add(g.name);
				if (g.tag != "Enemy") continue;
				Vector3 p;
				if (first.TryGetValue(g.name, out p) && p != g.transform.position) moved.Add(g.name);
				first[g.name] = g.transform.position;
			}
		};
		foreach (int stage in new[] { 3, 4 }) {
			StartStage(stage);
			// The stop condition is always false, so each stage runs the whole 25.
			Play.Survive(25, () => false, watch);
		}
		foreach (string e in new[] { "enemyShooter(Clone)", "enemyZigzag(Clone)", "enemyRhombus", "enemyRotate(Clone)", "enemyHelix(Clone)", "enemyClone(Clone)", "enemyCloneRing(Clone)", "first", "enemyTracker(Clone)", "bossA(Clone)" })
			Assert.Contains(e, moved);
		// A name with two (Clone) suffixes is an instance made from an already cloned object.
		Assert.Contains("enemyClone(Clone)(Clone)", seen);
		Assert.Contains("enemyCloneRing(Clone)(Clone)", seen);
		Assert.Contains("enemyBullet(Clone)", seen);
		Assert.Contains("laser", seen);
		Assert.Contains("itemGem(Clone)", seen);
	}

	[Fact]
	public void EveryItemTypeDoesItsWork ()
	{
		StartStage(1);
		Play.Do("wait 4");
		GameObject fighter = Play.Fighter();
		GameManager game = GameManager.instanceGameManager;
		fighter.SendMessage("ApplyDamage", 100);
		// Types 1 through 11 are each sent once, after a 100-damage hit, and the asserts below
		// read the combined result.
		for (int type = 1; type <= 11; type++) fighter.SendMessage("GetItem", type);
		Play.Do("wait 1");
		Assert.Contains(Host.Objects(), g => g.name.StartsWith("guidedMissile") || g.name.StartsWith("radialMissile"));
		Assert.NotNull(fighter.transform.Find("shield(Clone)"));
		Assert.Equal(3, ProjectData._fighterLife);
		Assert.Equal(1, ProjectData.countGetGem);
		Assert.Equal(10, ProjectData.countGetItem);
		Assert.True(fighter.GetComponent<FighterMain>().invincible);
		Assert.True(GameObject.Find("PlayerController").GetComponent<PlayerController>().buttonBomb.isEnabled);
		Assert.Equal(1, game.getFighterStone);
		Assert.Equal(1, game.getWingmanStone);
		Assert.Equal(-1, ProjectData.statusCashMob);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Player").Count(p => p.GetComponent<Wingman>() != null));
		GameObject stopped = Spawn("eCreatorTracker", 0, 20, 50);
		Play.Do("wait 0.5");
		// Item 8 is taken while the tracker exists; the tracker must then keep its exact position
		// for a full second.
		fighter.SendMessage("GetItem", 8);
		Vector3 at = stopped.transform.position;
		Play.Do("wait 1");
		Assert.Equal(at, stopped.transform.position);
		Play.Do("wait 8");
		Assert.False(fighter.GetComponent<FighterMain>().invincible);
	}

	[Fact]
	public void TheShieldTakesARamAndDestroysTheEnemy ()
	{
		StartStage(1);
		Play.Do("wait 4");
		GameObject fighter = Play.Fighter();
		fighter.SendMessage("GetItem", 2);
		GameObject ram = Spawn("eCreatorTracker", 1, fighter.transform.position.x, fighter.transform.position.z + 16);
		// With 100000 hp the ram outlasts ordinary hits for the 4 s, yet it must be gone, life
		// must stay 3 and the shield's hp must drop to 2.
		ram.GetComponent<EnemyBase>().hp = 100000;
		Play.Do("wait 4");
		Assert.True(ram == null);
		Assert.Equal(3, ProjectData._fighterLife);
		Assert.Equal(2, fighter.transform.Find("shield(Clone)").GetComponent<WeaponDefensiveShield>().hp);
	}

	[Fact]
	public void EachFighterLevelsItsBulletAndItsBulletFunctionHits ()
	{
		StartStage(1, 2);
		BulletObjectFull bullet = Host.Objects().Select(g => g.GetComponent<BulletObjectFull>()).First(b => b != null && b.name == "bulletFighter2(Clone)");
		// Fighter 2 at the level 2 set by StartStage expects damage 120 + 60 = 180 and bullet
		// scale 1.2.
		Assert.Equal(120 + 60, bullet.damage);
		Assert.Equal(1.2f, bullet.transform.localScale.x, 3);
		Play.Do("wait 8");
		Assert.Contains(Host.Objects(), g => g.GetComponent<BulletObjectFull>() != null && g.activeInHierarchy && g.GetComponent<BulletObjectFull>().direction != Vector3.forward);

		StartStage(1, 3);
		GameObject slowed = Spawn("eCreatorRotate", 0, 0, 40);
		slowed.GetComponent<EnemyBase>().hp = 100000;
		Play.Do("wait 2");
		Assert.NotNull(slowed.GetComponent<RecieveCheck>());
		Assert.NotNull(slowed.transform.Find("effectSpeedDown(Clone)"));

		StartStage(1, 4);
		Spawn("eCreatorRotate", 0, 0, 40).GetComponent<EnemyBase>().hp = 100000;
		bool blast = false;
		// Steps up to 180 frames, stopping at the first weaponBombSmall clone.
		for (int i = 0; i < 180 && !blast; i++) { Host.Step(); blast = Host.Objects().Any(g => g.name == "weaponBombSmall(Clone)"); }
		Assert.True(blast);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void AnEnemyDeathIsCountedOnceAndACloneRingSplits ()
	{
		StartStage(1);
		int before = ProjectData.destroiedEnemy;
		GameObject small = Spawn("eCreatorTracker", 1, 30, 30);
		small.GetComponent<EnemyBase>().ApplyDamage(1000);
		// A second lethal hit on the same enemy must not raise destroiedEnemy again.
		small.GetComponent<EnemyBase>().ApplyDamage(1000);
		GameObject ring = Spawn("eCreatorUnique", 1, -30, 30);
		Host.Step();
		ring.GetComponent<EnemyBase>().ApplyDamage(1000);
		GameObject gemCarrier = Spawn("eCreatorItem", 0, 0, 40);
		Host.Step();
		gemCarrier.GetComponent<EnemyBase>().ApplyDamage(1000);
		Host.Step();
		Assert.Equal(before + 2, ProjectData.destroiedEnemy);
		Assert.Equal(2, Host.Objects().Count(g => g.name == "enemyCloneRing(Clone)(Clone)"));
		Assert.False(small);
	}

	[Fact]
	public void EnemyHpRisesByStage ()
	{
		StartStage(3);
		while (GameObject.Find("enemyShooter(Clone)") == null) Play.Do("wait 0.1");
		Host.Step();
		Assert.Equal(318, GameObject.Find("enemyShooter(Clone)").GetComponent<EnemyBase>().hp);

		Spawn("eCreatorFighter", 1, 0, 50);
		GameObject rhombus = Spawn("eCreatorBomb", 0, 0, 50);
		Play.Do("wait 0.2");
		Assert.All(Host.Objects().Where(g => g.name == "enemyStraight(Clone)").Concat(rhombus.GetComponent<EnemyRhombusGroup>().enemy), e => Assert.True(e.GetComponent<EnemyBase>().hp > 0));
	}

	[Fact]
	public void DotDamageRepeatsUntilCancelled ()
	{
		StartStage(1);
		EnemyBase enemy = Spawn("eCreatorUnique", 1, 30, 30).GetComponent<EnemyBase>();
		// From 300 hp, an argument of 10 must leave 250 after one second, a loss of 50.
		enemy.SendMessage("StartDotDamage", 10);
		Play.Do("wait 1");
		int hp = enemy.hp;
		Assert.Equal(300 - 50, hp);
		enemy.SendMessage("CancelDotDamage");
		Play.Do("wait 1");
		Assert.Equal(hp, enemy.hp);
		Assert.Equal(0, enemy.dotDamage);
	}

	[Fact]
	public void APiercingBulletStopsAtAnInvincibleEnemyOnly ()
	{
		StartStage(1, 2);
		BulletObjectFull bullet = Host.Objects().Select(g => g.GetComponent<BulletObjectFull>()).First(b => b != null && b.name == "bulletFighter2(Clone)");
		EnemyBase open = Spawn("eCreatorUnique", 1, 30, 30).GetComponent<EnemyBase>();
		EnemyBase guarded = Spawn("eCreatorUnique", 1, -30, 30).GetComponent<EnemyBase>();
		guarded.invicible = true;
		bullet.gameObject.SetActive(true);
		// The bullet sits 3 units to -x of the open enemy with yaw 90, so its forward points along
		// +x at the enemy.
		bullet.transform.position = open.transform.position - new Vector3(3, 0, 0);
		bullet.transform.rotation = Quaternion.Euler(0, 90, 0);
		bullet.SendMessage("OnTriggerEnter", open.GetComponent<SphereCollider>());
		Assert.True(bullet.gameObject.activeSelf);
		Assert.True(open.hp < 300);
		// After the hit the bullet stays active and its rotated direction must point almost
		// straight along -x.
		Assert.True((bullet.transform.rotation * bullet.direction).x < -0.99f);
		bullet.SendMessage("OnTriggerEnter", guarded.GetComponent<SphereCollider>());
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(300, guarded.hp);
	}

	[Fact]
	public void AWingmanLossIsCountedUnlessItIsInvincible ()
	{
		StartStage(1);
		Wingman[] wingmen = GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<Wingman>()).Where(w => w != null).ToArray();
		wingmen[0].invincible = true;
		wingmen[0].SendMessage("ApplyDamage", 100);
		// Damage to the invincible wingman leaves createWingmanItem false; two hits on the other
		// must set it and destroy that wingman by the next step, leaving one wingman.
		Assert.False(ProjectData.createWingmanItem);
		wingmen[1].SendMessage("ApplyDamage", 100);
		wingmen[1].SendMessage("ApplyDamage", 100);
		Host.Step();
		Assert.True(ProjectData.createWingmanItem);
		Assert.True(wingmen[0]);
		Assert.False(wingmen[1]);
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("Player").Count(p => p.GetComponent<Wingman>() != null));
	}
}
