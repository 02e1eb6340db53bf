// The 3_inGame scene: what its scripts look up.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Layer indices shared by Layers, Body and the edge, bomb and weapon objects. They must match
	/// the physics layers that Physics.IgnoreLayerCollision works on.
	/// </summary>
	const int PlayerLayer = 8, EnemyLayer = 9, PlayerBulletLayer = 10, EnemyBulletLayer = 11, ItemLayer = 12, EdgeLayer = 13;

	// The project's layer collision matrix: player bullets miss the player, enemy bullets miss the enemies.
	static void Layers ()
	{
		// Each row is a pair of layers whose collisions are ignored. Pairs not listed still
		// collide, such as player bullet with enemy, enemy bullet with player, player with item
		// and edge with enemy, item or enemy bullet.
		int[,] ignored = {
			{ PlayerBulletLayer, PlayerLayer }, { PlayerBulletLayer, PlayerBulletLayer }, { PlayerBulletLayer, ItemLayer }, { PlayerBulletLayer, EdgeLayer },
			{ EnemyBulletLayer, EnemyLayer }, { EnemyBulletLayer, EnemyBulletLayer }, { EnemyBulletLayer, ItemLayer },
			{ EnemyLayer, EnemyLayer }, { EnemyLayer, ItemLayer }, { ItemLayer, ItemLayer },
			{ PlayerLayer, PlayerLayer }, { PlayerLayer, EdgeLayer }, { EdgeLayer, EdgeLayer } };
		// GetLength(0) is the row count, 13 here. Physics.IgnoreLayerCollision applies to the pair
		// in both orders.
		for (int i = 0; i < ignored.GetLength(0); i++) Physics.IgnoreLayerCollision(ignored[i, 0], ignored[i, 1]);
	}

	/// <summary>
	/// Shared base for scene objects: tag, layer and a sphere collider of the given radius on a new
	/// prefab.
	/// </summary>
	static GameObject Body (string name, string tag, int layer, float radius)
	{
		GameObject g = Host.Prefab(name);
		g.tag = tag;
		g.layer = layer;
		g.AddComponent<SphereCollider>().radius = radius;
		return g;
	}

	static GameObject Enemy (string name, int hp, int point)
	{
		// Every regular enemy is tagged "Enemy" on EnemyLayer with radius 1.5, and each gets its
		// own explosion effect.
		GameObject g = Body(name, "Enemy", EnemyLayer, 1.5f);
		EnemyBase b = g.AddComponent<EnemyBase>();
		b.hp = hp;
		b.getPoint = point;
		b.explosion = Effect("explosion");
		return g;
	}

	static GameObject Creator (string name, params (GameObject enemy, float interval)[] enemies)
	{
		GameObject g = Host.Prefab(name);
		// Each (enemy, interval) pair becomes one enemyInfo, kept in argument order.
		g.AddComponent<EnemyCreator>().enemyStatus = enemies.Select(e => new enemyInfo { enemyObject = e.enemy, interval = e.interval }).ToArray();
		return g;
	}

	/// <summary>
	/// Speed defaults to 6. The stone and cash items further on pass negative speeds of -6 and -12.
	/// </summary>
	static GameObject ItemPrefab (string name, int type, float speed = 6)
	{
		GameObject g = Body(name, "Item", ItemLayer, 2f);
		Item item = g.AddComponent<Item>();
		item.itemType = type;
		item.speed = speed;
		item.effect = Host.Prefab("effectGetItem");
		return g;
	}

	static GameObject Bullet (string name, int power, int layer = PlayerBulletLayer)
	{
		GameObject g = Body(name, "Untagged", layer, 0.6f);
		BulletObjectFull b = g.AddComponent<BulletObjectFull>();
		b.power = power;
		// Integer division: powers 100, 120, 140 and 160 give increments 50, 60, 70 and 80, and
		// the wingman's 50 gives 25.
		b.powerIncrement = power / 2;
		b.damage = power;
		b.speed = 2f;
		b.offTime = 1f;
		// Three sizes and three meshes line up by index, while the colour list has five entries.
		b.bulletSize = new[] { 1f, 1.2f, 1.4f };
		b.bulletMesh = new[] { new Mesh { name = "bullet1" }, new Mesh { name = "bullet2" }, new Mesh { name = "bullet3" } };
		b.bulletColorByLevel = new[] { Color.white, Color.grey, Color.red, Color.black, Color.white };
		b.bulletMaterial = new Material { name = name + "Material" };
		GameObject mesh = Obj("mesh", g);
		mesh.AddComponent<MeshFilter>();
		mesh.AddComponent<MeshRenderer>();
		b.bulletObject = mesh.transform;
		b.explosion = Host.Prefab("hitEffect");
		return g;
	}

	static GameObject Fighter (string name, GameObject parent = null)
	{
		GameObject g = Body(name, "Player", PlayerLayer, 1.5f);
		FighterMain f = g.AddComponent<FighterMain>();
		f.damageEffect = Host.Prefab("damageEffect");
		// The damage glow child is made through Hidden and kept on FighterMain.
		f.damageGlow = Hidden("damageGlow", g);
		Fighter anim = g.AddComponent<Fighter>();
		anim.modelObject = Obj("model", g);
		// The model's Animation carries the clip "Take 001".
		anim.modelObject.AddComponent<Animation>().AddClip("Take 001", 1f);
		return g;
	}

	static wingman Config (GameObject obj, GameObject bullet, float interval, int amount, int sound)
	{
		return new wingman { wingmanObject = obj, bulletObject = bullet, intervalBullet = interval, amountBullet = amount, soundNo = sound };
	}

	static void InGame ()
	{
		// The order matters here. bossMaterial has to be set before EnemyManagerObject, because
		// BossBody copies it into each boss. The enemy manager and the player controller have to
		// exist before GameManagerObject, which receives both.
		SoundManagerObject();
		AdMobObject();
		GameObject root = Obj("UI Root");
		GameObject transition = TransitionObject(root);

		GameObject cam = Obj("MainCamera", null, 0, 100, 25);
		cam.tag = "MainCamera";
		// The camera sits at y = 100 and looks straight down, so the play field lies in the x-z
		// plane.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
		Obj("FpsCheck").AddComponent<FpsCheck>();
		UISprite bar = Sprite(root, "BottomBar");
		bar.height = 300;
		// Only the bottom bar is told to change size. The top bar gets the component with its
		// default setting.
		bar.gameObject.AddComponent<UiSpriteSizeForAdmob>().changeSize = true;
		Obj("TopBar", root, 0, 900).AddComponent<UiSpriteSizeForAdmob>();

		bossMaterial = new Material { name = "boss" };
		Edges();
		GameObject enemyManager = EnemyManagerObject();
		ItemManagerObject();
		GameObject player = PlayerControllerObject(root);
		GameManagerObject(root, cam, transition, enemyManager, player);
	}

	static void Edges ()
	{
		GameObject edges = Obj("Edge");
		// Each tuple is (x, z, width in x, depth in z). This gives a bottom wall at z = -80, a top
		// wall at z = 185 and side walls at x = -100 and x = 100, each 20 high.
		foreach (var e in new[] { (0f, -80f, 300f, 100f), (0f, 185f, 300f, 100f), (-100f, 50f, 100f, 400f), (100f, 50f, 100f, 400f) }) {
			GameObject g = Obj("edge", edges, e.Item1, 0, e.Item2);
			g.layer = EdgeLayer;
			g.AddComponent<BoxCollider>().size = new Vector3(e.Item3, 20, e.Item4);
			// Three DestoryCollObject components are added, one per tag, so objects tagged
			// "Enemy", "Item" or "Untagged" are each handled by their own component.
			foreach (string tag in new[] { "Enemy", "Item", "Untagged" }) g.AddComponent<DestoryCollObject>().tagName = tag;
		}
	}

	static GameObject EnemyManagerObject ()
	{
		GameObject g = Obj("EnemyManager");
		// The manager is turned 180 degrees about y.
		g.transform.rotation = Quaternion.Euler(0, 180, 0);
		EnemyManager m = g.AddComponent<EnemyManager>();
		// One enemy bullet prefab is shared by the shooter, the helix enemy and all the bosses.
		GameObject bullet = EnemyBullet();

		GameObject tracker = Enemy("enemyTracker", 100, 10);
		tracker.AddComponent<EnemyTracker>().speed = 12;
		GameObject small = Enemy("enemySmall", 100, 10);
		small.AddComponent<EnemySmall>().speed = 8;
		m.eCreatorTracker = Creator("eCreatorTracker", (tracker, 0.4f), (small, 0.3f));

		GameObject straight = Enemy("enemyStraight", 100, 10);
		straight.AddComponent<EnemyStraight>().speed = 10;
		EnemyStraightGroup group = Host.Prefab("enemyStraightGroup").AddComponent<EnemyStraightGroup>();
		group.enemy = straight;
		group.amoutEnemy = 5;
		group.distanceX = 4;
		group.distanceZ = 2;
		GameObject zigzag = Enemy("enemyZigzag", 150, 15);
		EnemyZigzag z = zigzag.AddComponent<EnemyZigzag>();
		z.speed = 8;
		z.rangeX = 20;
		z.rotateObject = Obj("model", zigzag).transform;
		m.eCreatorFighter = Creator("eCreatorFighter", (straight, 0.3f), (group.gameObject, 1f), (zigzag, 0.5f));

		GameObject shooter = Enemy("enemyShooter", 300, 20);
		EnemyTurn turn = shooter.AddComponent<EnemyTurn>();
		turn.speed = 8;
		turn.turnSpeed = 40;
		EnemyWeaponFire fire = shooter.AddComponent<EnemyWeaponFire>();
		fire.bullet = bullet;
		fire.firePos = new[] { Obj("firePos", shooter, 0, 0, 2) };
		fire.fireInterval = 1.5f;
		m.eCreatorShooter = Creator("eCreatorShooter", (shooter, 0.6f));

		EnemyRhombusGroup rhombus = Host.Prefab("enemyRhombusGroup").AddComponent<EnemyRhombusGroup>();
		rhombus.speedFirst = 15;
		rhombus.speedFinal = 0;
		rhombus.stopTime = 1.5f;
		rhombus.fireTime = 3;
		rhombus.attackColor = Color.red;
		rhombus.enemy = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject r = Enemy("enemyRhombus", 100, 10);
			r.transform.parent = rhombus.transform;
			// With i from 0 to 3, the four rhombus enemies sit at x = -7.5, -2.5, 2.5 and 7.5.
			// Their colliders start disabled.
			r.transform.localPosition = new Vector3((i - 1.5f) * 5, 0, 0);
			r.GetComponent<SphereCollider>().enabled = false;
			r.AddComponent<EnemyRhombus>().speed = 14;
			r.AddComponent<MeshRenderer>();
			Tween<TweenScale>(r, 0.5f).from = Vector3.one * 0.5f;
			rhombus.enemy[i] = r;
		}
		// Each Creator gets a list of (enemy, interval) pairs. Group prefabs count as a single
		// entry.
		m.eCreatorBomb = Creator("eCreatorBomb", (rhombus.gameObject, 2f));

		GameObject rotate = Enemy("enemyRotate", 400, 30);
		rotate.AddComponent<EnemyStraight>().speed = 5;
		RotateEnemyObject spin = rotate.AddComponent<RotateEnemyObject>();
		spin.speedRotate = 90;
		spin.rotateObject = Obj("arm", rotate).transform;
		EnemyFireChildWeapon child = rotate.AddComponent<EnemyFireChildWeapon>();
		child.weapon = Laser(spin.rotateObject.gameObject);
		child.fireInterval = 3;
		m.eCreatorRotate = Creator("eCreatorRotate", (rotate, 1.5f));

		GameObject helix = Enemy("enemyHelix", 300, 20);
		EnemyHelix h = helix.AddComponent<EnemyHelix>();
		h.bullet = bullet;
		h.stopTrackingPosZ = 30;
		m.eCreatorStopShooter = Creator("eCreatorStopShooter", (helix, 0.8f));

		GameObject clone = Enemy("enemyClone", 200, 20);
		clone.AddComponent<EnemyClone>().amountClone = 2;
		clone.AddComponent<EnemyStraight>().speed = 6;
		GameObject ring = Enemy("enemyCloneRing", 300, 20);
		ring.AddComponent<EnemyCloneRing>();
		ring.AddComponent<EnemyStraight>().speed = 6;
		m.eCreatorUnique = Creator("eCreatorUnique", (clone, 1f), (ring, 1f), (Thunter(), 2f));

		m.eCreatorMiddleBoss = Creator("eCreatorMiddleBoss", (MiddleBoss(bullet), 1f), (BossAPrefab(bullet), 1f));
		// The final boss is built with the tracker creator, so eCreatorTracker must be assigned
		// above this line.
		GameObject finalCreator = Creator("eCreatorBoss", (FinalBoss(bullet, m.eCreatorTracker), 1f));
		finalCreator.GetComponent<EnemyCreator>().tempBossHp = 1500;
		finalCreator.GetComponent<EnemyCreator>().tempBossBombDamage = 500;
		m.eCreatorBoss = finalCreator;
		// Item types 9, 10 and 11 match the fighter-stone, wingman-stone and cash cases of
		// PlayerController.GetItem.
		m.eCreatorItem = Creator("eCreatorItem", (GemEnemy(), 1f), (ItemPrefab("itemFighterStone", 9, -6), 1f), (ItemPrefab("itemWingmanStone", 10, -6), 1f), (ItemPrefab("itemCashMob", 11, -12), 1f));
		m.eCreatorItemBonus = BonusCreator();
		return g;
	}

	static Material bossMaterial;

	static GameObject Effect (string name)
	{
		GameObject g = Host.Prefab(name);
		g.AddComponent<MeshRenderer>();
		// Each effect gets a renderer and an AlphaChange with speed -2.
		g.AddComponent<AlphaChange>().speed = -2;
		return g;
	}

	// A boss with weak points: each takes the damage, the marks show where they are.
	static GameObject BossBody (string name, GameObject bullet, int weakPoints, float speed, bool fires = true)
	{
		GameObject g = Host.Prefab(name);
		g.tag = "Boss";
		Boss b = g.AddComponent<Boss>();
		b.speed = speed;
		b.materialBoss = bossMaterial;
		b.enemyBomb = Host.Prefab("bossClearDestroyAllEnemy");
		// The clear bomb sits on the player-bullet layer with radius 80, so the matrix lets it hit
		// enemies but not the player.
		b.enemyBomb.layer = PlayerBulletLayer;
		b.enemyBomb.AddComponent<SphereCollider>().radius = 80;
		b.enemyBomb.AddComponent<BossClearDestroyAllEnemy>();
		b.explosion = Effect("explosionBoss");
		b.glowPlane = Host.Prefab("glowPlane");
		b.glowPlane.AddComponent<MeshRenderer>();
		ColorChange glow = b.glowPlane.AddComponent<ColorChange>();
		glow.startColor = Color.white;
		glow.finishColor = Color.clear;
		glow.speed = 2;
		b.pointMark = Host.Prefab("pointMark");
		b.weakPointMark = Host.Prefab("weakPointMark");
		b.weakPointMark.AddComponent<TrackingPosition>();
		Hidden("effectPhaseMode", g);
		b.weakPoint = new GameObject[weakPoints];
		for (int i = 0; i < weakPoints; i++) {
			// The x offset is (i - (n - 1) / 2) * 8, which centres the weak points: n = 3 gives
			// -8, 0 and 8, and n = 2 gives -4 and 4. Their colliders start disabled.
			GameObject w = Obj("weakPoint" + i, g, (i - (weakPoints - 1) / 2f) * 8, 0, 3);
			w.tag = "Enemy";
			w.layer = EnemyLayer;
			SphereCollider c = w.AddComponent<SphereCollider>();
			c.radius = 2;
			c.enabled = false;
			BossWeakPoint p = w.AddComponent<BossWeakPoint>();
			p.explosion = Effect("explosionWeakPoint");
			p.effectHit = Host.Prefab("effectHit");
			b.weakPoint[i] = w;
		}
		// Bodies built with fires set to false stop here and get no BossFireBullet.
		if (!fires) return g;
		BossFireBullet fire = g.AddComponent<BossFireBullet>();
		fire.bullet = bullet;
		// Two muzzles, 4 units to either side and 4 units back.
		fire.bulletPos = new[] { Obj("bulletPos0", g, -4, 0, -4).transform, Obj("bulletPos1", g, 4, 0, -4).transform };
		fire.intervalAttack = 0.5f;
		return g;
	}

	static GameObject MiddleBoss (GameObject bullet)
	{
		GameObject g = BossBody("bossMiddle", bullet, 3, 8);
		Boss b = g.GetComponent<Boss>();
		b.hp = 1000;
		b.progressHp = Obj("progressHp", g, 0, 0, 6);
		b.modelObject = Obj("model", g);
		b.modelObject.AddComponent<Animation>().AddClip("Take 001", 2);
		GameObject body = Obj("body", g, 0, 0, -2);
		body.layer = EnemyLayer;
		body.AddComponent<BoxCollider>().size = new Vector3(6, 2, 4);
		CollSendEvent armour = body.AddComponent<CollSendEvent>();
		armour.eventReceiver = g;
		// Both event entries name "WeakPointMarkOn".
		armour.eventName = new[] { "WeakPointMarkOn", "WeakPointMarkOn" };
		return g;
	}

	static GameObject BossAPrefab (GameObject bullet)
	{
		GameObject g = Enemy("bossA", 3000, 500);
		// bossA is built as a regular enemy, with its collider widened to radius 5.
		g.GetComponent<SphereCollider>().radius = 5;
		BossA a = g.AddComponent<BossA>();
		a.bullet = bullet;
		a.bulletPos = new[] { Obj("bulletPos0", g, -3, 0, 3).transform, Obj("bulletPos1", g, 3, 0, 3).transform };
		a.effectHit = Obj("effectHit", g);
		a.changeColorObject = Obj("model", g);
		a.changeColorObject.AddComponent<MeshRenderer>();
		return g;
	}

	// The final boss: four parts around a pivot, brought in turn by the pivot's rotation.
	static GameObject FinalBoss (GameObject bullet, GameObject enemyCreator)
	{
		GameObject g = Host.Prefab("bossFinal");
		g.tag = "Enemy";
		BossFinal f = g.AddComponent<BossFinal>();
		f.explosion = Effect("explosionBoss");
		f.enemyBomb = Host.Prefab("bossClearDestroyAllEnemy");
		f.enemyBomb.layer = PlayerBulletLayer;
		f.enemyBomb.AddComponent<SphereCollider>().radius = 80;
		f.enemyBomb.AddComponent<BossClearDestroyAllEnemy>();
		f.pivot = Obj("pivot", g);
		// The pivot tween starts from 90 degrees about y and reports "CompletePivotRotation" to
		// the boss object.
		TweenRotation turn = Tween<TweenRotation>(f.pivot, 1.5f, "CompletePivotRotation");
		turn.eventReceiver = g;
		turn.from = new Vector3(0, 90, 0);
		turn.enabled = true;
		f.parts = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Parts 0 and 2 fire bullets. Parts 1 and 3 spawn enemies through the tracker creator
			// instead. Each part has 2 weak points and speed 0.
			GameObject part = BossBody("part" + i, bullet, 2, 0, i % 2 == 0);
			part.transform.parent = f.pivot.transform;
			part.transform.localRotation = Quaternion.Euler(0, 90 * i, 0);
			// The position is the part's own rotation applied to (0, 0, 12), which gives (0,0,12),
			// (12,0,0), (0,0,-12) and (-12,0,0) for i = 0 to 3.
			part.transform.localPosition = part.transform.localRotation * new Vector3(0, 0, 12);
			part.GetComponent<Boss>().messageReciver = g;
			if (i % 2 == 1) {
				BossFireEnemy spawn = part.AddComponent<BossFireEnemy>();
				spawn.enemyCreator = enemyCreator;
				spawn.enemyType = 0;
				spawn.amoutEnemyMin = 2;
				spawn.amoutEnemyMax = 4;
				spawn.gate = new[] { Obj("gate", part, 0, 0, -4).transform };
			}
			// Every part starts inactive.
			part.SetActive(false);
			f.parts[i] = part;
		}
		return g;
	}

	static GameObject EnemyBullet ()
	{
		GameObject g = Body("enemyBullet", "Untagged", EnemyBulletLayer, 0.6f);
		EnemyHelixBullet b = g.AddComponent<EnemyHelixBullet>();
		b.speed = 0.4f;
		b.destoryTime = 4;
		b.explosion = Host.Prefab("explosionBullet");
		return g;
	}

	// A weapon that the enemy switches on; it hits the player while on and goes off by itself.
	static GameObject Laser (GameObject parent)
	{
		GameObject g = Obj("laser", parent, 0, 0, 8);
		g.layer = EnemyBulletLayer;
		// A 16-long box centred 8 ahead covers from the parent's origin out to 16 units along its
		// z.
		g.AddComponent<BoxCollider>().size = new Vector3(1, 1, 16);
		BulletObjectFull b = g.AddComponent<BulletObjectFull>();
		b.speed = 0;
		b.offTime = 1.5f;
		// The laser is not destroyed on a hit, and it starts inactive.
		b.hitDestory = false;
		b.damage = 100;
		g.SetActive(false);
		return g;
	}

	static GameObject Thunter ()
	{
		GameObject g = Host.Prefab("enemyThunter");
		EnemyThunter t = g.AddComponent<EnemyThunter>();
		t.rotateObject = Obj("rotate", g).transform;
		t.explosion = Host.Prefab("explosionThunder");
		t.objectFirst = Enemy("first", 200, 20);
		t.objectSecond = Enemy("second", 200, 20);
		t.objectFirst.transform.parent = t.rotateObject;
		// The two halves sit 6 units either side of the rotating child. The 10-wide thunder box
		// between them turns with them.
		t.objectFirst.transform.localPosition = new Vector3(-6, 0, 0);
		t.objectSecond.transform.parent = t.rotateObject;
		t.objectSecond.transform.localPosition = new Vector3(6, 0, 0);
		t.objectFirst.GetComponent<SphereCollider>().enabled = false;
		t.objectSecond.GetComponent<SphereCollider>().enabled = false;
		t.thunder = Obj("thunder", t.rotateObject.gameObject);
		t.thunder.layer = EnemyBulletLayer;
		t.thunder.AddComponent<BoxCollider>().size = new Vector3(10, 1, 1);
		t.thunder.AddComponent<EnemyWeapon>().explosion = Host.Prefab("explosionThunder");
		return g;
	}

	static GameObject BonusCreator ()
	{
		GameObject g = Host.Prefab("eCreatorItemBonus");
		ItemCreatorBonus c = g.AddComponent<ItemCreatorBonus>();
		c.createPos = Obj("createPos", g).transform;
		GameObject gem = Body("itemBonusGem", "Item", ItemLayer, 1.5f);
		ItemGem ig = gem.AddComponent<ItemGem>();
		ig.exp = false;
		ig.endSpeed = 25;
		ig.effect = Host.Prefab("effectGetGem");
		Obj("mesh", gem);
		c.itemBonusGem = gem;
		GameObject meteor = Body("enemyMeteor", "Enemy", EnemyLayer, 2f);
		EnemyMeteor em = meteor.AddComponent<EnemyMeteor>();
		em.speed = 40;
		em.randomDirection = true;
		// Four hidden meteor children are added as meteor1 to meteor4.
		for (int i = 1; i <= 4; i++) Hidden("meteor" + i, meteor);
		EnemyWeapon w = meteor.AddComponent<EnemyWeapon>();
		w.explosion = Host.Prefab("explosion");
		w.destorySelf = true;
		c.enemyMeteor = meteor;
		return g;
	}

	static GameObject GemEnemy ()
	{
		GameObject g = Enemy("enemyGem", 300, 20);
		EnemyGem e = g.AddComponent<EnemyGem>();
		e.amountGem = 5;
		for (int i = 1; i <= 4; i++) Hidden("meteor" + i, g);
		GameObject gem = Body("itemGem", "Item", ItemLayer, 1.5f);
		gem.AddComponent<ItemGem>().effect = Host.Prefab("effectGetGem");
		Obj("mesh", gem);
		e.gem = gem;
		return g;
	}

	static void ItemManagerObject ()
	{
		ItemManager m = Obj("ItemManager").AddComponent<ItemManager>();
		// The type numbers match PlayerController.GetItem: 1 weapon, 2 shield, 3 wingman, 4 life,
		// 6 invincible, 7 charge bomb and 8 stop enemy.
		m.itemWeapon = ItemPrefab("itemWeapon", 1);
		m.itemShield = ItemPrefab("itemShield", 2);
		m.itemWingman = ItemPrefab("itemWingman", 3);
		m.itemLife = ItemPrefab("itemLife", 4);
		m.itemInvincible = ItemPrefab("itemInvincible", 6);
		m.itemChargeBomb = ItemPrefab("itemChargeBomb", 7);
		m.itemStopEnemy = ItemPrefab("itemStopEnemy", 8);
	}

	static GameObject PlayerControllerObject (GameObject root)
	{
		GameObject g = Obj("PlayerController");
		PlayerController p = g.AddComponent<PlayerController>();
		p.fighter = new wingman[4];
		// fighterSelect picks one of the four entries. Bullet power rises 100, 120, 140, 160, and
		// each entry's sound number is its index.
		for (int i = 0; i < 4; i++) p.fighter[i] = Config(Fighter("fighter" + (i + 1)), Bullet("bulletFighter" + (i + 1), 100 + i * 20), 0.1f, 10, i);
		// Fighter 2 reflects, fighter 3 slows and grows with damage over time, and fighter 4
		// spawns a small bomb. Fighter 1 keeps the plain bullet.
		BulletObjectFull reflect = p.fighter[1].bulletObject.GetComponent<BulletObjectFull>();
		reflect.gameObject.AddComponent<BulletReflect>();
		reflect.selfMessage = true;
		reflect.hitDestory = false;
		BulletObjectFull slow = p.fighter[2].bulletObject.GetComponent<BulletObjectFull>();
		slow.gameObject.AddComponent<BulletSpeedDown>().effectSpeedDown = Host.Prefab("effectSpeedDown");
		slow.gameObject.AddComponent<BulletChangeScale>().addScale = 0.5f;
		slow.selfMessage = true;
		slow.dotDamage = true;
		BulletObjectFull blast = p.fighter[3].bulletObject.GetComponent<BulletObjectFull>();
		GameObject smallBomb = Body("weaponBombSmall", "Untagged", PlayerBulletLayer, 4f);
		smallBomb.AddComponent<WeaponBomb>().destroyTime = 0.2f;
		blast.gameObject.AddComponent<BulletBomb>().bombObject = smallBomb;
		blast.selfMessage = true;
		GameObject wingmanObject = Body("wingman", "Player", PlayerLayer, 1f);
		wingmanObject.AddComponent<Wingman>();
		// All four wingman types share one wingman object, but the lambda builds a separate bullet
		// prefab for each.
		p.wingmanType = Enumerable.Range(0, 4).Select(i => Config(wingmanObject, Bullet("bulletWingman", 50), 0.3f, 4, 0)).ToArray();
		// Four slots, one per wingman. Left and right are mirrored, and the outer pair sits
		// further back.
		p.wingmanPosition = new[] { new Vector3(-5, 0, -2), new Vector3(5, 0, -2), new Vector3(-9, 0, -4), new Vector3(9, 0, -4) };
		GameObject shield = Body("shield", "Player", PlayerLayer, 3f);
		shield.AddComponent<WeaponDefensiveShield>();
		CollSendMessage shieldHit = shield.AddComponent<CollSendMessage>();
		shieldHit.collTag = "Enemy";
		// An enemy touching the shield is sent "ApplyDamageBomb".
		shieldHit.eventName = "ApplyDamageBomb";
		p.shieldObject = shield;
		GameObject bomb = Body("weaponBomb", "Untagged", PlayerBulletLayer, 60f);
		bomb.AddComponent<WeaponBomb>();
		p.bombObject = bomb;
		p.sliderBomb = Slider(root, "SliderBomb");
		p.buttonBomb = Button(root, "ButtonBomb");
		p.explosionFighter = Host.Prefab("explosionFighter");
		ParticleSetColor sparks = p.explosionFighter.AddComponent<ParticleSetColor>();
		sparks.particleObject = new[] { Obj("sparks", p.explosionFighter).AddComponent<ParticleSystem>() };
		GameObject guided = Body("guidedMissile", "Untagged", PlayerBulletLayer, 1f);
		BulletGuidedMissile gm = guided.AddComponent<BulletGuidedMissile>();
		gm.explosion = Host.Prefab("explosionMissile");
		gm.speed = 60;
		GameObject radial = Body("radialMissile", "Untagged", PlayerBulletLayer, 1f);
		BulletRadialMissile rm = radial.AddComponent<BulletRadialMissile>();
		rm.explosion = Host.Prefab("explosionMissile");
		rm.speed = 60;
		p.weapon = new[] { new weaponUnited { weaponObject = guided, interval = 0.3f, soundNo = 0 }, new weaponUnited { weaponObject = radial, interval = 0.2f, soundNo = 1 } };
		GameObject clear = Host.Prefab("enemyClear");
		clear.layer = PlayerBulletLayer;
		clear.transform.position = new Vector3(0, 0, 40);
		// A 100 by 120 box centred at z = 40 on the player-bullet layer, which PlayerController
		// spawns briefly when a relay starts.
		clear.AddComponent<BoxCollider>().size = new Vector3(100, 20, 120);
		clear.AddComponent<EnemyClearForInfinityGame>().effectDestroy = Host.Prefab("explosion");
		p.enemyClear = clear;
		return g;
	}

	static void GameManagerObject (GameObject root, GameObject cam, GameObject transition, GameObject enemyManager, GameObject player)
	{
		GameObject g = Obj("GameManager");
		g.tag = "GameController";
		GameManager m = g.AddComponent<GameManager>();
		m.bossMaterial = bossMaterial;
		m.bossColorWithBloom = Color.white;
		m.bossColorNotBloom = Color.grey;
		m.lightObject = Host.Prefab("light");
		m.playerControl = player;
		m.enemyManager = enemyManager;
		m.cameraMain = cam;
		m.transitionManager = transition;
		m.lbStageName = Label(root, "lbStageName").gameObject;
		m.scoreLabel = Label(root, "scoreLabel");

		m.popupGameClear = Obj("PopupGameClear", root);
		Button(m.popupGameClear, "ButtonHome");
		Button(m.popupGameClear, "ButtonRewardAd");
		foreach (string n in new[] { "Label_GetGem", "Label_DestroyEnemy", "Label_AddScore", "Label_Score" }) Label(m.popupGameClear, n);
		Hidden("effectDoubleGem", m.popupGameClear);
		Hidden("rewardDestroyAll", m.popupGameClear);
		m.rank1 = Hidden("rank1", m.popupGameClear);
		m.rank2 = Hidden("rank2", m.popupGameClear);
		m.rank3 = Hidden("rank3", m.popupGameClear);
		m.effectNewRecord = Obj("effectNewRecord", m.popupGameClear);

		m.popupGameClearInfinityAndBonus = Obj("PopupGameClearInfinityAndBonus", root);
		Label(m.popupGameClearInfinityAndBonus, "Label_GetGem");
		Label(m.popupGameClearInfinityAndBonus, "Label_Score");
		Button(m.popupGameClearInfinityAndBonus, "Button_Home");
		GameObject infinity = Obj("InfinityMode", m.popupGameClearInfinityAndBonus);
		Label(infinity, "Label_GetFighterStone");
		Label(infinity, "Label_GetWingmanStone");
		m.lbPlaytime = Label(infinity, "lbPlaytime");
		m.lbBeforeScoreInfinity = Label(infinity, "lbBeforeScoreInfinity");
		m.lbAmountLestFighter = Label(infinity, "lbAmountLestFighter");

		m.popupIntro = Hidden("PopupIntro", root);
		m.lbIntroTitle = Label(m.popupIntro, "lbIntroTitle");
		m.popupAppearBoss = Obj("PopupAppearBoss", root);
		m.popupGameOver = Obj("PopupGameOver", root);
		Button(m.popupGameOver, "ButtonRestart", -150, -200);
		Button(m.popupGameOver, "ButtonHome", 150, -200);
		m.popupPause = Popup("PopupPause", root);
		// Two pause tips follow, displayTip0 and displayTip1, both hidden at first.
		m.amountPauseTip = 2;
		Label(m.popupPause, "displayTip0", "Drag anywhere to move the fighter.").gameObject.SetActive(false);
		Label(m.popupPause, "displayTip1", "Fill the gauge, then use the bomb.").gameObject.SetActive(false);
		m.popupHelp = Obj("PopupHelp", root);
		Label(m.popupHelp, "LabelHelp", "Drag to fly. Catch items. Destroy 70% for a star.");
		m.popupCollider = Obj("PopupCollider", root);
		m.popupNetworkkNotReachable = Popup("PopupNetworkNotReachable", root);
		m.popupNetworkkNotReachable.SetActive(false);

		m.objectNormalGame = Hidden("ObjectNormalGame");
		m.backgroundPanel = Obj("BackgroundPanel", m.objectNormalGame);
		m.backgroundPanel.AddComponent<MeshRenderer>();
		PingpongColor pulse = m.backgroundPanel.AddComponent<PingpongColor>();
		pulse.endColor = Color.grey;
		pulse.pingpongSpeed = 0.5f;
		m.objectBonusGame = Hidden("ObjectBonusGame");
		m.backgroundWarpPanel = Obj("BackgroundWarpPanel", m.objectBonusGame);
		m.backgroundWarpPanel.AddComponent<MeshRenderer>();
		m.backgroundImage = Enumerable.Range(1, 3).Select(i => new Texture { name = "background" + i }).ToArray();

		m.sliderProgress = Slider(root, "SliderProgress");
		m.effectGameOver = Obj("EffectGameOver", root);
		m.labelLog = Label(root, "LabelLog");
		m.uiSliderDestroyEnemy = Slider(root, "SliderDestroyEnemy");
		m.uiLabelDestroyEnemy = Label(root, "LabelDestroyEnemy");
		m.statusStar = Obj("StatusStar", root);
		Hidden("effect", m.statusStar);
		m.statusGift = Obj("StatusGift", root);
		m.statusGift.AddComponent<UITexture>();
		// The gift tween reports "DisplayGetRewardGift" back to the GameManager object.
		Tween<TweenPosition>(m.statusGift, 0.5f, "DisplayGetRewardGift").eventReceiver = g;
		Hidden("effect", m.statusGift);
		m.inforRuleOfStar = Hidden("InforRuleOfStar", root);
		Children(m.inforRuleOfStar, false, "checkA", "checkB", "checkC");
		// Three separate copies of each clear effect are made, each with its own renderer and
		// random colour.
		m.effectGameClear = Enumerable.Range(0, 3).Select(i => Host.Prefab("effectGameClear")).ToArray();
		foreach (GameObject e in m.effectGameClear) { e.AddComponent<MeshRenderer>(); e.AddComponent<ColorRandom>(); }
		m.effGlowGameClear = Enumerable.Range(0, 3).Select(i => Host.Prefab("effGlowGameClear")).ToArray();

		m.popupSelectFighter = Popup("PopupSelectFighter", root);
		GameObject grid = Obj("Grid", m.popupSelectFighter);
		m.inventoryFighter = Obj("InventoryFighter", grid);
		m.inventoryFighter.AddComponent<ButtonSelectWeapon>();
		m.inventoryFighter.AddComponent<UIButton>();
		Sprite(m.inventoryFighter, "icon");
		Label(m.inventoryFighter, "labelStatus");
		Hidden("DestoriedMark", m.inventoryFighter);
		m.inventorySelectionFighter = Obj("InventorySelectionFighter", grid);
	}
}
