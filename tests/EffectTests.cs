/*
 * Triggers many small effect and helper scripts in one lobby-to-game run, started with 1080 and
 * 2400 passed to Game.Start, mostly by Instantiate or SendMessage on the objects that carry them.
 * The second test starts with no size given and checks the bar layout and the clear effect's tint
 * after a full stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void EffectAndHelperScriptsWorkOnTheirObjects ()
	{
		Game.Start("2_Lobby", 1, 1080, 2400);
		// 2400 / 1080 ≈ 2.222, minus 1.778 is about 0.444, so the lobby field of view is about 60
		// + 0.444 * 24 ≈ 70.66; in game the factor is 26, giving about 71.55.
		Assert.Equal(60 + (2400f / 1080 - 1.778f) * 24, Camera.main.fieldOfView, 3);
		Play.FirstGame(); Play.Do("wait 0.9");
		Assert.True(GameObject.Find("popupTransition").GetComponent<Animation>().isPlaying);
		Assert.Equal(60 + (2400f / 1080 - 1.778f) * 26, Camera.main.fieldOfView, 3);
		Play.Do("wait 6");

		GameObject explosion = Host.Objects().First(g => g.name == "explosion(Clone)");
		Assert.True(explosion.GetComponent<Renderer>().material.color.a < 1);
		Color background = GameObject.Find("BackgroundPanel").GetComponent<Renderer>().material.color;
		Play.Do("drag 540 300 900 300");
		Assert.True(Play.Fighter().GetComponent<Fighter>().modelObject.GetComponent<Animation>().isPlaying);
		Assert.NotEqual(background, GameObject.Find("BackgroundPanel").GetComponent<Renderer>().material.color);
		Assert.StartsWith("FPS: ", GUILayout.labels[0].Trim());
		Play.Do("call FpsCheck TempTimeScaleDown");
		Assert.Equal(0.8f, Time.timeScale, 3);
		Play.Do("call FpsCheck TempTimeScaleOne");

		PlayerController player = GameObject.Find("PlayerController").GetComponent<PlayerController>();
		GameObject sparks = (GameObject)Object.Instantiate(player.explosionFighter);
		sparks.SendMessage("SetColor", Color.red);
		Assert.Equal(Color.red, sparks.transform.Find("sparks").GetComponent<ParticleSystem>().startColor);

		EnemyManager enemies = GameObject.Find("EnemyManager").GetComponent<EnemyManager>();
		GameObject tracker = (GameObject)Object.Instantiate(enemies.eCreatorTracker.GetComponent<EnemyCreator>().enemyStatus[0].enemyObject, new Vector3(20, 0, -40), Quaternion.identity);
		GameObject straight = (GameObject)Object.Instantiate(enemies.eCreatorFighter.GetComponent<EnemyCreator>().enemyStatus[0].enemyObject, new Vector3(-20, 0, 40), Quaternion.identity);
		Boss boss = enemies.eCreatorMiddleBoss.GetComponent<EnemyCreator>().enemyStatus[0].enemyObject.GetComponent<Boss>();
		GameObject glow = (GameObject)Object.Instantiate(boss.glowPlane);
		Play.Do("wait 1.5");
		// The tracker spawned at z -40 must be gone within 1.5 s, and the straight enemy must be
		// gone 0.1 s after enemyClear is instantiated.
		Assert.False(tracker);
		Assert.NotEqual(Color.white, glow.GetComponent<Renderer>().material.GetColor("_TintColor"));
		Object.Instantiate(player.enemyClear);
		Play.Do("wait 0.1");
		Assert.False(straight);
		GameObject fighter = Play.Fighter();
		// The edge trigger is handed the fighter's collider directly; the fighter must still exist
		// 0.1 s later.
		GameObject.Find("edge").SendMessage("OnTriggerEnter", fighter.GetComponent<SphereCollider>());
		Play.Do("wait 0.1");
		Assert.True(fighter);

		GameObject body = ((GameObject)Object.Instantiate(boss.gameObject, new Vector3(25, 0, 40), Quaternion.identity)).transform.Find("body").gameObject;
		Play.Do("wait 0.1");
		int marks = Host.Objects().Count(g => g.name == "weakPointMark(Clone)");
		body.SendMessage("ApplyDamage", 100);
		// One 100-damage message to the boss body must add exactly three weak point marks to those
		// already present.
		Assert.Equal(marks + 3, Host.Objects().Count(g => g.name == "weakPointMark(Clone)"));

		UISprite bar = GameObject.Find("BottomBar").GetComponent<UISprite>();
		// With the 1080 by 2400 start the bottom bar is 300 high, against 64 in the next test.
		Assert.Equal(300, bar.height);
	}

	[Fact]
	public void BannerSpaceIsTakenFromTheWidgetsOnALowScreen ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 1");
		Assert.Equal(64, GameObject.Find("BottomBar").GetComponent<UISprite>().height);
		Assert.Equal(1136, GameObject.Find("TopBar").transform.localPosition.y, 3);
		Play.Do("wait 60");
		// Sixty seconds in, some clear effect must have a tint alpha of exactly 0.5.
		Assert.Contains(Host.Objects(), g => g.name == "effectGameClear(Clone)" && g.GetComponent<Renderer>().material.GetColor("_TintColor").a == 0.5f);
	}
}
