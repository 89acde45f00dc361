// The play scene's prefabs: what the game loads by path (Continue, Result, the enemy shots, the skybox
// material, the HUD and result atlases) and, under "play/", the prefabs the scene's inspector fields hold:
// the start and pause sequences, the main and charge shots, the enemies in EnemyGenerator's order, their
// shots and explosions, the boss appear sequence, the item box and the items. Models are blank; the bosses
// are Assets.Bosses.cs's.
using System;
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		/// <summary>EnemyGenerator.enemyPrefab: 13 small enemies (EnemyParam.TYPE order), 3 mid-bosses, the goast (EnemyParam.TYPE.GOAST), 8 bosses.</summary>
		public static readonly string[] EnemyPrefabs = Names();

		static string[] Names()
		{
			string[] n = new string[25];
			for (int i = 0; i < 13; i++) n[i] = "play/" + (EnemyParam.TYPE)i;
			for (int i = 0; i < 3; i++) n[13 + i] = "play/middle_boss_0" + (i + 1);
			n[(int)EnemyParam.TYPE.GOAST] = "play/goast";
			for (int i = 0; i < 8; i++) n[17 + i] = "play/boss_st" + (i + 1);
			return n;
		}

		static partial void AddPlayAssets()
		{
			Table["Continue"] = () => Script<Continue>("Continue");
			Table["Prefab/Result"] = () => Script<Result>("Result");
			Table["Prefab/Attack/EnemyAttackRing"] = () => Shot<EnemyAttack>("EnemyAttackRing", "AttackEnemy");
			Table["Prefab/Attack/EnemyAttackGuideShot"] = () => Shot<EnemyAttackGuideShot>("EnemyAttackGuideShot", "AttackEnemy");
			// The shotgun (Enemy.CreateShotGun, st8) spreads pellets; a pellet is also st5's aimed shot (SHOT_TYPE.CIRCLE).
			Table["Prefab/Attack/EnemyAttackShotGun"] = () =>
			{
				GameObject go = Obj("EnemyAttackShotGun");
				Add<EnemyAttackShotGun>(go).attackPrefab = (GameObject)Resources.Load("Prefab/Attack/EnemyShotGun");
				return go;
			};
			Table["Prefab/Attack/EnemyShotGun"] = () => Shot<EnemyAttackShotGun2>("EnemyShotGun", "AttackEnemy");
			Table["True/Back/Skyboxes/back"] = () =>
			{
				Material m = Asset<Material>("back");
				m.mainTexture = Asset<Texture2D>("001");
				return m;
			};
			Table["material/gameinfo_atlas"] = () => Atlas("gameinfo_atlas", 64, 64);
			Table["material/result_atlas"] = () => Atlas("result_atlas", 200, 60);

			Table["play/PlayStartSequence"] = () => Script<PlayStartSequence>("PlayStartSequence");
			Table["play/Pause"] = () => Script<PauseMenu>("Pause");
			Table["play/Valcan"] = () => Shot<Valcan>("Valcan", "Attack");
			Table["play/ChargeShot"] = () => Shot<ChargeShot>("ChargeShot", "Attack");
			Table["play/ChargeEffect"] = () => { GameObject go = Obj("ChargeEffect"); Add<EffectCharge>(go).scaleSpeed = 0.95f; return go; };
			Table["play/EnemyAttack"] = () => Shot<EnemyAttack>("EnemyAttack", "AttackEnemy");
			Table["play/Effect"] = () => { GameObject go = Obj("Effect"); Add<EffectTimeLimit>(go).timeLimit = 0.5f; return go; };
			Table["play/BossAppearSequence"] = () =>
			{
				GameObject go = Obj("BossAppearSequence");
				Add<BossAppearSequence>(go).bossEffectPrefab = (GameObject)Resources.Load("play/Effect");
				return go;
			};
			Table["play/ItemBox"] = () =>
			{
				GameObject go = Obj("ItemBox");
				Add<MeshRenderer>(go).sharedMaterial = Asset<Material>("item_box");
				ItemBox box = Add<ItemBox>(go);
				box.velocity = 10;
				return go;
			};
			for (int i = 0; i < 4; i++)
			{
				int type = i;
				Table["play/Item" + i] = () =>
				{
					GameObject go = Tagged(Obj("Item" + type), "Item");
					Item item = Add<Item>(go);
					item.itemType = type;
					item.effectItemGetPrefab = (GameObject)Resources.Load("play/Effect");
					SphereCollider col = Add<SphereCollider>(go);
					col.radius = 1;
					col.isTrigger = true;
					Add<MeshRenderer>(go).sharedMaterial = Asset<Material>("item_0" + type);
					return go;
				};
			}
			for (int i = 0; i < 17; i++)
			{
				int n = i;
				Table[EnemyPrefabs[i]] = () => EnemyPrefab(n);
			}
		}

		static GameObject Script<T>(string name) where T : Component
		{
			GameObject go = Obj(name);
			Add<T>(go);
			return go;
		}

		// A bullet: a small trigger moved by its Rigidbody, with its attack script and hit effect.
		static GameObject Shot<T>(string name, string tag) where T : AttackBase
		{
			GameObject go = Tagged(Obj(name), tag);
			Add<Rigidbody>(go);
			SphereCollider col = Add<SphereCollider>(go);
			col.radius = 0.3f;
			col.isTrigger = true;
			Add<MeshRenderer>(go).sharedMaterial = Asset<Material>(name);
			Add<T>(go).hitEffectPrefab = (GameObject)Resources.Load("play/Effect");
			return go;
		}

		// The small enemies, the mid-bosses and the goast (the bosses are Assets.Bosses.cs's).
		static GameObject EnemyPrefab(int n)
		{
			string name = EnemyPrefabs[n].Substring("play/".Length);
			// The goast only leads a formation's path: unseen, no target, on the layer shots and ships pass through.
			bool goast = n == (int)EnemyParam.TYPE.GOAST;
			bool small = n < 13 || goast;
			Type script = n < 13 ? typeof(Enemy) : small ? typeof(EnemyGoast) : typeof(EnemyMiddle00);
			GameObject go = goast ? Layered(Obj(name), "Water") : Layered(Tagged(Obj(name), "Enemy"), "Enemy");
			MeshRenderer mr = Add<MeshRenderer>(go);
			mr.sharedMaterial = Asset<Material>(name);
			mr.enabled = !goast;
			CharacterController cc = Add<CharacterController>(go);
			cc.radius = small ? 1 : 2;
			cc.height = cc.radius * 2;
			Enemy e = (Enemy)go.AddComponent(script);
			e.moveVelocity = small ? 12 : 8;
			e.explosionPrefab = (GameObject)Resources.Load("play/Effect");
			e.attackPrefab = new[] { (GameObject)Resources.Load("play/EnemyAttack"), (GameObject)Resources.Load("Prefab/Attack/EnemyAttackShotGun") };
			return go;
		}
	}
}
