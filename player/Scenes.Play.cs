// The play scene: the scene object, the camera with its animation and the universe, the NGUI trees
// (the HUD that ngui_interface builds, and the scroll and equipment trees the result screen uses),
// the Player with its three ships and three robots, the enemy generator, the item generator, the
// colony and the light. PlayScene builds it for a scene class, a player controller and an enemy
// generator, so the event scene can build it with its own.
using System;
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Scenes
	{
		/// <summary>
		/// Where the UI roots stand: far to the side of the play field, so HUD colliders never touch game objects. The
		/// equipment tree stands on the HUD, as UI roots share the origin in Unity: the equip menu after a result puts
		/// sprites in the side panels it finds by name (the HUD's) and hit-tests them through EquipCamera.
		/// </summary>
		public const float HudX = 10000, ScrollX = 20000, EquipX = HudX;

		/// <summary>The camera over the play plane: the ship starts near the bottom of the screen (z = 6).</summary>
		public const float CameraHeight = 40, CameraZ = 20;

		static partial void AddPlayScenes()
		{
			Table["play"] = () => PlayScene(typeof(Play), typeof(PlayerController), typeof(EnemyGenerator));
		}

		static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }

		/// <summary>
		/// Builds the play scene with the given scene class (Play or a subclass), controller (PlayerController or a
		/// subclass) on "Player" and enemy generator on an object named after its class.
		/// </summary>
		public static void PlayScene(Type scene, Type controller, Type generator)
		{
			Camera cam = MainCamera(CameraHeight);
			cam.transform.position = new Vector3(0, CameraHeight, CameraZ);
			Animation camAnim = Add<Animation>(cam.gameObject);
			camAnim.playAutomatically = false;
			camAnim.AddClip(new AnimationClip("game_start_camera", 60), "game_start_camera");
			camAnim.AddClip(new AnimationClip("Boss_camera", 120), "Boss_camera");
			GameObject universe = Obj("universe_01", cam.gameObject, 0, 0, 100);
			Add<MeshRenderer>(universe).sharedMaterial = Asset<Material>("universe_01");
			Add<BackGroundUVAnim>(universe);
			Add<CameraAnimation>(cam.gameObject);

			Add<UICamera>(NguiTree("UI Root (2D)", "Camera", "GUI", HudX, MenuAnchors).gameObject);
			Add<UICamera>(NguiTree("Scroll_UI", "ScrollCamera", "SCROLL_GUI", ScrollX, "Anchor_Scroll:Center:ScrollPanel").gameObject);
			Add<UICamera>(NguiTree("EquipUI", "EquipCamera", "GUI", EquipX, "Anchor_Equip:Center:EquipPanel",
				"Anchor_TL:TopLeft:Panel_TL", "Anchor_TR:TopRight:Panel_TR", "Anchor_R:Right:Panel_R").gameObject);

			// The scene script first: its Update reads the input before the Player's.
			Play play = (Play)Obj(scene.Name).AddComponent(scene);
			play.playStartPrefab = Prefab("play/PlayStartSequence");
			play.pausePrefab = Prefab("play/Pause");

			PlayerObject(controller);

			EnemyGenerator gen = (EnemyGenerator)Obj(generator.Name).AddComponent(generator);
			gen.enemyPrefab = Array.ConvertAll(Assets.EnemyPrefabs, Prefab);
			gen.bossAppearPrefab = Prefab("play/BossAppearSequence");
			gen.bossDeathPrefab = Prefab("play/BossDeathEffect");

			ItemGenerator items = Add<ItemGenerator>(Obj("ItemGenerator"));
			items.itemBoxPrefab = Prefab("play/ItemBox");
			items.itemPrefab = new[] { Prefab("play/Item0"), Prefab("play/Item1"), Prefab("play/Item2"), Prefab("play/Item3") };
			items.createWait = 6;

			GameObject colony = Obj("Colony ", (Transform)null, 0, -20, 0);
			for (int i = 1; i <= 5; i++)
				Add<MeshRenderer>(Obj("Colony_kyoju_0" + i, colony)).sharedMaterial = Asset<Material>("Colony_kyoju_0" + i);
			// A stage's colony scrolls to its stop (10 s, before the quickest stage's last formation ends; ItemGenerator
			// stops the drops there, so the boss finds no items left), then waits for the boss. A boss death's or
			// escape's fast scroll takes it on until the deletter passes and removes the colony. An event has no
			// stage boss: its colony scrolls slowly with no stop, so the drops go on through the event.
			bool stage = generator == typeof(EnemyGenerator);
			if (stage) Add<Stopper>(Obj("Stopper", colony, 0, 0, 30000));
			Add<Deletter>(Obj("Deletter", colony, 0, 0, 40000));
			BackGround bg = Add<BackGround>(colony);
			bg.scrollSp = stage ? 3000 : 100;
			bg.rotSp = 10;

			Add<Light>(Obj("Directional light"));
		}

		static void PlayerObject(Type controller)
		{
			GameObject player = Obj("Player", (Transform)null, 0, 0, 6);
			PlayerController pc = (PlayerController)player.AddComponent(controller);
			pc.fadePrefab = Prefab("FadePrefab");
			pc.charaMoveVelocity = new float[] { 0.002f, 0.002f, 0.002f, 0.002f, 0.002f, 0.002f };
			pc.childObject = ShipChildren(player, pc.fadePrefab);
		}

		/// <summary>The three ships "0".."2" and the three robots "3".."5" under a player object.</summary>
		public static GameObject[] ShipChildren(GameObject player, GameObject fadePrefab)
		{
			GameObject[] children = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject ship = Layered(Tagged(Obj(i.ToString(), player), "Player"), "Player");
				BoxCollider box = Add<BoxCollider>(ship);
				box.size = new Vector3(1.5f, 1, 1.5f);
				box.isTrigger = true;
				Add<Rigidbody>(ship).isKinematic = true;
				PlayerGun gun;
				if (i < 3)
				{
					Add<MeshRenderer>(ship).sharedMaterial = Asset<Material>("myship_0" + (i + 1));
					Add<MeshRenderer>(Obj("fire", ship, 0, 0, -1));
					gun = Add<PlayerGun01>(ship);
				}
				else
				{
					RobotBody(ship, i);
					gun = (PlayerGun)ship.AddComponent(i == 3 ? typeof(PlayerRoboGun01) : i == 4 ? typeof(PlayerRoboGun02) : typeof(PlayerRoboGun03));
					gun.mainRoboPrefab = new[] { Prefab("play/Valcan"), Prefab("play/Valcan"), Prefab("play/Valcan") };
				}
				gun.mainPrefab = Prefab("play/Valcan");
				gun.mainVelocity = 40;
				gun.chargePrefab = Prefab(i < 3 ? "play/ChargeShot" : "play/ChargeRoboShot0" + (i - 2));
				gun.chargeVelocity = 30;
				gun.chargeEffectPrefab = Prefab("play/ChargeEffect");
				Add<PlayerOption>(ship);
				PlayerLifeController life = Add<PlayerLifeController>(ship);
				life.fadePrefab = fadePrefab;
				life.playerType = i % 3;
				children[i] = ship;
			}
			return children;
		}

		/// <summary>What PlayerGun looks up on a robot ("3".."5"): its Animation, its body and the sword's trail.</summary>
		public static void RobotBody(GameObject ship, int i)
		{
			Animation anim = Add<Animation>(ship);
			anim.AddClip(new AnimationClip("Take 001", 130), "Take 001");
			Transform t = Obj("body", ship).transform;
			Add<MeshRenderer>(t.gameObject).sharedMaterial = Asset<Material>("robo_0" + (i - 2));
			foreach (string part in new[] { "right_kata", "right_arm", "right_forearm", "right_hand", "w_r_sword_bomb_02" })
				t = Obj(part, t).transform;
			Add<TrailRenderer>(t.gameObject).enabled = false;
		}
	}
}
