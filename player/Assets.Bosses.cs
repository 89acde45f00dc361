// The stage bosses EnemyBoss_st1-8 (EnemyGenerator's "play/boss_st1".."play/boss_st8") and the enemy shots
// only they fire. A boss is a root with its script, CharacterController, renderer and the "Take 001" clip,
// and under it "core" with the parts EnemyParameter and the boss class look up by name: each an
// EnemyBossChildLifeController with a trigger box on the Enemy layer (st8's "front", "left" and "right"
// are EnemyBossChildAutoDestroy holders of their parts; st7's wings have a further piece, an
// EnemyBossChildMessenger hitbox). Under the parts stand the weapons (BossWeaponBase
// subclasses with their shot, on when their part is) and the muzzle points the class finds, facing the
// ship. Models are blank; the layout keeps every part within reach of the ship's shots.
using System;
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddBossAssets()
		{
			Table["Prefab/Attack/EnemyAttackLaser"] = () => Laser("EnemyAttackLaser");
			Table["Prefab/Attack/EnemyAttackLaser_boss8"] = () => Laser("EnemyAttackLaser_boss8");
			Table["Prefab/Attack/EnemyAttackCharge"] = () =>
			{
				GameObject go = Tagged(Obj("EnemyAttackCharge"), "AttackEnemy");
				Add<Rigidbody>(go);
				Add<MeshRenderer>(go).sharedMaterial = Asset<Material>("EnemyAttackCharge");
				Add<EnemyAttackCharge>(go).chargePrefab = Prefab("play/EnemyAttack");
				return go;
			};
			Table["play/boss_st1"] = Boss1;
			Table["play/boss_st2"] = Boss2;
			Table["play/boss_st3"] = Boss3;
			Table["play/boss_st4"] = Boss4;
			Table["play/boss_st5"] = Boss5;
			Table["play/boss_st6"] = Boss6;
			Table["play/boss_st7"] = Boss7;
			Table["play/boss_st8"] = Boss8;
		}

		static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }

		// A beam: a long trigger box ahead of it (EnemyAttackLaser moves it 21 forward and scales its width).
		static GameObject Laser(string name)
		{
			GameObject go = Tagged(Obj(name), "AttackEnemy");
			BoxCollider box = Add<BoxCollider>(go);
			box.size = new Vector3(10, 1, 42);
			box.isTrigger = true;
			Add<MeshRenderer>(go).sharedMaterial = Asset<Material>(name);
			Add<EnemyAttackLaser>(go).hitEffectPrefab = Prefab("play/Effect");
			return go;
		}

		// The root: script, body, clips ("Take 001" first, the default); "core" holds the parts.
		static GameObject Boss(int n, Type script, out GameObject core, params string[] clips)
		{
			string name = "boss_st" + n;
			GameObject go = Layered(Tagged(Obj(name), "Enemy"), "Enemy");
			Add<MeshRenderer>(go).sharedMaterial = (Material)Resources.Load("True/Other/" + name);
			CharacterController cc = Add<CharacterController>(go);
			cc.radius = 1;
			cc.height = 2;
			Animation anim = Add<Animation>(go);
			anim.AddClip(new AnimationClip("Take 001", 60), "Take 001");
			for (int i = 0; i < clips.Length; i += 2) anim.AddClip(new AnimationClip(clips[i], int.Parse(clips[i + 1])), clips[i]);
			EnemyBoss boss = (EnemyBoss)go.AddComponent(script);
			boss.moveVelocity = 8;
			// Not ENEMY_BOSS.A: the boss loops its clip in battle, whose events order its attacks.
			boss.bossType = 1;
			boss.explosionPrefab = Prefab("play/Effect");
			boss.attackPrefab = new[] { Prefab("play/EnemyAttack"), Prefab("Prefab/Attack/EnemyAttackShotGun") };
			boss.deathEffectPrefab = Prefab("play/Effect");
			boss.childPrefab = new GameObject[0];
			boss.refBornTransform = new Transform[0];
			core = Obj("core", go);
			return go;
		}

		static GameObject Path(GameObject parent, string path)
		{
			foreach (string n in path.Split('/')) parent = Obj(n, parent);
			return parent;
		}

		// A muzzle point facing the ship (-z).
		static GameObject Point(GameObject parent, string path)
		{
			GameObject go = Path(parent, path);
			go.transform.localRotation = Quaternion.Euler(0, 180, 0);
			return go;
		}

		static GameObject Gun<T>(GameObject parent, string path, bool auto = false) where T : BossWeaponBase
		{
			GameObject go = Point(parent, path);
			T gun = Add<T>(go);
			gun.auto = auto;
			gun.attackJammerObject = new GameObject[0];
			Type t = typeof(T);
			gun.attackPrefab = Prefab(t == typeof(BossWeaponMissile) ? "Prefab/Attack/EnemyAttackGuideShot" : t == typeof(BossWeaponLaser) ? "Prefab/Attack/EnemyAttackLaser" :
				t == typeof(BossWeaponCharge) ? "Prefab/Attack/EnemyAttackCharge" : "play/EnemyAttack");
			return go;
		}

		static GameObject Part(GameObject parent, string name, float x, float z)
		{
			GameObject go = Layered(Tagged(Obj(name, parent, x, 0, z), "Enemy"), "Enemy");
			Add<MeshRenderer>(go).sharedMaterial = parent.transform.root.GetComponent<Renderer>().sharedMaterial;
			BoxCollider box = Add<BoxCollider>(go);
			box.size = new Vector3(5, 2, 3);
			box.isTrigger = true;
			Add<EnemyBossChildLifeController>(go).deathExplosionPrefab = Prefab("play/Effect");
			return go;
		}

		// A further piece of a part: hits on it go to the part (EnemyBossChildMessenger).
		static GameObject Hitbox(GameObject part, string name, float x)
		{
			GameObject go = Layered(Tagged(Obj(name, part, x), "Enemy"), "Enemy");
			BoxCollider box = Add<BoxCollider>(go);
			box.size = new Vector3(3, 2, 2);
			box.isTrigger = true;
			Add<EnemyBossChildMessenger>(go).partParentObject = part;
			return go;
		}

		// Each part starts the weapons under it; childPrefab holds the named parts.
		static GameObject Parts(GameObject boss, params GameObject[] parts)
		{
			foreach (EnemyBossChildLifeController life in boss.GetComponentsInChildren<EnemyBossChildLifeController>())
				life.attackObject = Array.ConvertAll(life.GetComponentsInChildren<BossWeaponBase>(), w => w.gameObject);
			boss.GetComponent<EnemyBoss>().childPrefab = parts;
			return boss;
		}

		static GameObject Boss1()
		{
			GameObject core, boss = Boss(1, typeof(EnemyBoss_st1), out core);
			GameObject back = Part(core, "back", 0, 4), left = Part(core, "left_wing1a", -6, 0), right = Part(core, "right_wing1a", 6, 0);
			Gun<BossWeaponVulcan00>(back, "w_s_vulcan_01/WeaponValcanPlayer", true);
			for (int i = 1; i <= 4; i++)
			{
				Gun<BossWeaponVulcan01>(left, "w_l_vulcan_0" + i + "_foward");
				Gun<BossWeaponVulcan01>(right, "w_r_vulcan_0" + i + "_foward");
			}
			return Parts(boss, back, Part(core, "front1a", 0, -3), left, right);
		}

		static GameObject Boss2()
		{
			GameObject core, boss = Boss(2, typeof(EnemyBoss_st2), out core);
			GameObject la = Part(core, "left_arm1", -6, -1), ll = Part(core, "left_leg1", -3, 3);
			GameObject ra = Part(core, "right_arm1", 6, -1), rl = Part(core, "right_leg1", 3, 3);
			boss.GetComponent<EnemyBoss>().refBornTransform = new[] {
				Gun<BossWeaponLaser>(la, "w_l_laser_01_laser").transform, Gun<BossWeaponVulcan01>(ll, "w_l_vulcan_02_foward").transform,
				Gun<BossWeaponLaser>(ra, "w_r_laser_01_laser").transform, Gun<BossWeaponVulcan01>(rl, "w_r_vulcan_02_foward").transform };
			return Parts(boss, la, ll, ra, rl);
		}

		static GameObject Boss3()
		{
			GameObject core, boss = Boss(3, typeof(EnemyBoss_st3), out core);
			GameObject back = Part(core, "back", 0, 4), front = Part(core, "front", 0, -3);
			GameObject la = Part(core, "left_arm1", -5, -1), ra = Part(core, "right_arm1", 5, -1);
			GameObject lw = Part(core, "left_wing", -10, 2), rw = Part(core, "right_wing", 10, 2);
			Gun<BossWeaponVulcan00>(back, "WeaponValcanPlayer", true);
			Gun<BossWeaponCharge>(front, "w_s_shot01_charge");
			Gun<BossWeaponRing>(la, "left_arm3_ring");
			Gun<BossWeaponRing>(ra, "right_arm3_ring");
			Gun<BossWeaponVulcan00>(lw, "w_l_vulcan_01_player");
			Gun<BossWeaponVulcan00>(rw, "w_r_vulcan_01_player");
			for (int i = 1; i <= 3; i++)
			{
				Gun<BossWeaponMissile>(lw, "w_l_horming_0" + i);
				Gun<BossWeaponMissile>(rw, "w_r_horming_0" + i);
			}
			return Parts(boss, back, front, la, ra, lw, rw);
		}

		static GameObject Boss4()
		{
			GameObject core, boss = Boss(4, typeof(EnemyBoss_st4), out core);
			GameObject front = Part(core, "front", 0, -3), left = Part(core, "left_wing1", -6, 0), right = Part(core, "right_wing1", 6, 0);
			Gun<BossWeaponCharge>(front, "w_s_shot_01_charge");
			for (int i = 1; i <= 3; i++)
			{
				Gun<BossWeaponMissile>(left, "left_wing_missile_" + i);
				Gun<BossWeaponMissile>(right, "right_wing_missile_" + i);
				Point(left, "w_l_laser_0" + i);
				Point(right, "w_r_laser_0" + i);
			}
			return Parts(boss, Part(core, "back", 0, 4), front, left, right);
		}

		static GameObject Boss5()
		{
			GameObject core, boss = Boss(5, typeof(EnemyBoss_st5), out core);
			string[] arms = { "bl", "br", "fl", "fr" };
			GameObject[] parts = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				parts[i] = Part(core, arms[i] + "_arm1", i % 2 == 0 ? -5 : 5, i < 2 ? 4 : -3);
				Point(parts[i], "w_" + arms[i] + "_laser_01");
				Point(parts[i], "w_" + arms[i] + "_laser_02");
			}
			return Parts(boss, parts);
		}

		static GameObject Boss6()
		{
			GameObject core, boss = Boss(6, typeof(EnemyBoss_st6), out core);
			GameObject back = Part(core, "back", 0, 4), front = Part(core, "front", 0, -3);
			GameObject left = Part(core, "left_wing1", -6, 0), right = Part(core, "right_wing1", 6, 0);
			Gun<BossWeaponVulcan00>(back, "w_s_vulcan_04/w_b_vulcan_01_player", true);
			for (int i = 1; i <= 3; i++) Gun<BossWeaponVulcan01>(front, "w_s_vulcan_0" + i + "_foward", true);
			foreach (GameObject wing in new[] { left, right })
			{
				string w = wing == left ? "w_l" : "w_r";
				Gun<BossWeaponVulcan01>(wing, w + "_vulcan_01_foward");
				Gun<BossWeaponVulcan00>(wing, w + "_vulcan_02_player");
				for (int i = 3; i <= 6; i++) Gun<BossWeaponMissile>(wing, w + "_vulcan_0" + i + "_missile");
			}
			return Parts(boss, back, front, left, right);
		}

		static GameObject Boss7()
		{
			GameObject core, boss = Boss(7, typeof(EnemyBoss_st7), out core);
			GameObject back = Part(core, "back1", 0, 4), front = Part(core, "front1", 0, -3);
			GameObject left = Part(core, "left_wing1", -6, 0), right = Part(core, "right_wing1", 6, 0);
			Gun<BossWeaponVulcan00>(back, "back2/back3/back4/back4 1/WeaponValcanPlayer", true);
			Point(front, "w_s_fire_01");
			EnemyBoss_st7 st7 = boss.GetComponent<EnemyBoss_st7>();
			st7.leftWingObject = Gun<BossWeaponVulcan00>(left, "w_l_vulcan_01");
			st7.rightWingObject = Gun<BossWeaponVulcan00>(right, "w_r_vulcan_01");
			Gun<BossWeaponLaser>(Hitbox(left, "left_wing2", -4), "left_wing3/left_wing4/left_wing5/left_wing6/w_l_laser_01/WeaponLaser");
			Gun<BossWeaponLaser>(Hitbox(right, "right_wing2", 4), "right_wing3/right_wing4/right_wing5/right_wing6/w_r_laser_01/WeaponLaser");
			return Parts(boss, back, front, left, right);
		}

		// st8 finds its parts itself: the front pair, then the arms, then the wings, then the rest.
		static GameObject Boss8()
		{
			GameObject core, boss = Boss(8, typeof(EnemyBoss_st8), out core,
				"MOTION_1", "100", "VERSION_2", "90", "MOTION_2", "115", "VERSION_3", "15", "MOTION_3", "60");
			Add<EnemyBoss_st8_head>(Obj("head", core));
			GameObject back = Part(core, "back", 0, 5);
			Point(back, "w_s_ring");
			foreach (string side in new[] { "front", "left", "right" })
			{
				GameObject holder = Obj(side, core);
				EnemyBossChildAutoDestroy auto = Add<EnemyBossChildAutoDestroy>(holder);
				auto.explosionPrefab = Prefab("play/Effect");
				float x = side == "left" ? -1 : 1;
				if (side == "front")
				{
					GameObject fl = Part(holder, "front_left", -3, -3), fr = Part(holder, "front_right", 3, -3);
					Point(fl, "w_la_laser_01");
					Point(fl, "w_lb_laser_01");
					Point(fr, "w_ra_laser_01");
					Point(fr, "w_rb_laser_01");
					auto.partObject = new[] { fl, fr };
					continue;
				}
				string s = side.Substring(0, 1);
				GameObject arm = Part(holder, side + "_arm1", 7 * x, -1), wing = Part(holder, side + "_wing1", 11 * x, 3);
				Point(arm, "w_" + s + "_laser_01");
				for (int i = 1; i <= 3; i++) Gun<BossWeaponVulcan00>(wing, "w_" + s + "_vulcan_0" + i, true);
				auto.partObject = new[] { arm, wing };
			}
			return Parts(boss);
		}
	}
}
