// The scenes no route reaches; the Player starts them when named: the multiplayer menu ("multiplaymenu"),
// the multiplayer game it loads ("multiplay") and the image scene ("gamecenter", the name in Title's list).
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Scenes
	{
		static partial void AddOtherScenes()
		{
			Table.Add("multiplaymenu", MultiPlayMenuScene);
			Table.Add("multiplay", MultiPlay);
			Table.Add("gamecenter", GameCenterScene);
		}

		// GlobalScript and PeerSend stay loaded into the game (DontDestroyOnLoad).
		static void MultiPlayMenuScene()
		{
			GameObject global = Obj("GlobalScript");
			Add<MpUserData>(global);
			Add<GlobalScriptMan>(global);
			Add<PeerSend>(Obj("PeerSend"));
			Add<MultiPlayMenu>(Obj("MultiPlayMenu"));
		}

		static void MultiPlay()
		{
			MainCamera();
			NguiTree("UI Root (2D)", "Camera", "GUI", 10000, MenuAnchors);
			GameObject[] shots = { Assets.MpShot<Valcan>("MainShot"), Assets.MpShot<ChargeShot>("ChargeShot"), Assets.MpChargeEffect() };
			MpShip("Player_1", -10, shots);
			MpShip("Player_2", 10, shots);
			MultiPlayScene scene = Add<MultiPlayScene>(Obj("MultiPlayScene"));
			scene.playStartPrefab = Assets.MpPlayStart();
			// The pause menu's own script is not among the game's files: a blank object.
			scene.pausePrefab = Host.BuildAsset(() => Obj("Pause"));
		}

		/// <summary>A multiplayer ship: MpPlayerController over the three ships "0".."2" and the three robots "3".."5"
		/// (main shot, charge shot and its glow; the robots with the play scene's robot body).</summary>
		static void MpShip(string name, float x, GameObject[] shots)
		{
			GameObject player = Obj(name, (Transform)null, x, 0, -20);
			GameObject fade = (GameObject)Resources.Load("FadePrefab");
			GameObject[] children = new GameObject[(int)MpPlayerController.CHILD.MAX];
			for (int i = 0; i < children.Length; i++)
			{
				GameObject c = Obj(i.ToString(), player);
				children[i] = c;
				if (i >= 3) RobotBody(c, i);
				Add<BoxCollider>(c);
				Add<MeshRenderer>(c).sharedMaterial = i < 3 ? Asset<Material>("myship_0" + (i + 1)) : null;
				PlayerGun gun = Add<PlayerGun>(c);
				gun.mainPrefab = shots[0];
				gun.chargePrefab = shots[1];
				gun.chargeEffectPrefab = shots[2];
				Add<PlayerOption>(c);
				PlayerLifeController life = Add<PlayerLifeController>(c);
				life.playerType = i;
				life.fadePrefab = fade;
			}
			MpPlayerController pc = Add<MpPlayerController>(player);
			pc.childObject = children;
			pc.charaMoveVelectiy = new float[] { 1, 1, 1, 1, 1, 1 };
			pc.fadePrefab = fade;
		}

		static void GameCenterScene()
		{
			MainCamera();
			Add<global::GameCenter>(Obj("GameCenter"));
		}
	}
}
