// The weapons' prefabs: the nine sub-weapons that PlayerGun loads from SpecialShot/ (RippleLaser carries
// RingLaser), with the parts their inspector fields hold under "weapon/"; the robot guns' charge shots under
// "play/" beside the ship's; the bomb and its effect; the formation change and the ship models it moves.
// The hammer, which breaks enemy bullets, and the robot's homing shot, which any touch ends, are on the Player
// layer: they meet enemy bullets and pass the ships.
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddWeaponAssets()
		{
			Table["SpecialShot/SpreadShot01"] = () =>
			{
				GameObject go = Shot<SpreadShot01>("SpreadShot01", "Attack");
				go.GetComponent<SpreadShot01>().spreadPrefab = Part("weapon/SpreadShot02");
				return go;
			};
			// The burst stands 3 above the play plane: its sphere reaches down to the enemies.
			Table["weapon/SpreadShot02"] = () => Wide(Shot<SpreadShot02>("SpreadShot02", "Attack"), 2.5f);
			Table["SpecialShot/LaserBlaster"] = LaserBlaster;
			Table["SpecialShot/RippleLaser"] = () =>
			{
				GameObject go = Wide(Shot<RingLaser>("RippleLaser", "Attack"), 0.5f);
				RingLaser ring = go.GetComponent<RingLaser>();
				ring.velocity = 25;
				ring.expantion = 0.05f;
				return go;
			};
			Table["SpecialShot/BoomerangShot"] = () =>
			{
				GameObject go = Wide(Shot<BoomerangShot>("BoomerangShot", "Attack"), 0.6f);
				Add<EffectRolling>(go).rollSpeed = 720;
				return go;
			};
			// WaveLaser scales itself to 0.2.
			Table["SpecialShot/WaveLaser"] = () =>
			{
				GameObject go = Wide(Shot<WaveLaser>("WaveLaser", "Attack"), 3);
				Add<TrailRenderer>(go).time = 0.3f;
				return go;
			};
			Table["SpecialShot/ThunderLaser01"] = () =>
			{
				GameObject go = Tagged(Obj("ThunderLaser01"), "Attack");
				Add<ThunderLaser01>(go).thunderLaserPrefab = Part("weapon/ThunderLaser02");
				return go;
			};
			Table["weapon/ThunderLaser02"] = () =>
			{
				GameObject go = Beam<ThunderLaser02>("ThunderLaser02", 1);
				Add<ThunderAnimation>(go);
				return go;
			};
			Table["SpecialShot/RollingHammer01"] = () =>
			{
				GameObject go = Tagged(Obj("RollingHammer01"), "Attack");
				Add<RollingHammer01>(go).rollingHammerPrefab = Part("weapon/RollingHammer02");
				return go;
			};
			Table["weapon/RollingHammer02"] = () => Layered(Wide(Shot<RollingHammer02>("RollingHammer02", "Attack"), 0.8f), "Player");
			Table["SpecialShot/StanShot"] = () =>
			{
				GameObject go = Wide(Shot<StanShot>("StanShot", "Attack"), 0.5f);
				go.GetComponent<StanShot>().velocity = 25;
				return go;
			};
			Table["SpecialShot/SubValcan01"] = () =>
			{
				GameObject go = Tagged(Obj("SubValcan01"), "Attack");
				Add<SubValcan01>(go).valcanPrefab = Part("play/Valcan");
				return go;
			};

			Table["play/ChargeRoboShot01"] = () => Wide(Shot<ChargeRoboShot01>("ChargeRoboShot01", "Attack"), 0.6f);
			// A beam whose width ChargeRoboShot02 grows from 0.03 to 0.5 of the collider's.
			Table["play/ChargeRoboShot02"] = () => Beam<ChargeRoboShot02>("ChargeRoboShot02", 4);
			Table["play/ChargeRoboShot03"] = () =>
			{
				GameObject go = Layered(Tagged(Obj("ChargeRoboShot03"), "Attack"), "Player");
				SphereCollider col = Add<SphereCollider>(go);
				col.isTrigger = true;
				Add<MeshRenderer>(go).sharedMaterial = Asset<Material>("ChargeRoboShot03");
				ChargeRoboShot03 shot = Add<ChargeRoboShot03>(go);
				shot.hitEffectPrefab = Part("play/Effect");
				shot.effectParticle = Part("weapon/ChargeRoboShot03Trail");
				return go;
			};
			Table["weapon/ChargeRoboShot03Trail"] = () => { GameObject go = Obj("ChargeRoboShot03Trail"); Add<TrailRenderer>(go).time = 0.3f; return go; };

			Table["SpecialShot/Bomb"] = () => Script<Bomb>("Bomb");
			Table["Prefab/bombEffect"] = () => { GameObject go = Obj("bombEffect"); Add<EffectTimeLimit>(go).timeLimit = 1; return go; };
			Table["Prefab/PlayerChangeFormation"] = () => Script<PlayerChangeFormation>("PlayerChangeFormation");
			for (int i = 0; i < 3; i++)
			{
				string name = i.ToString(), material = "myship_0" + (i + 1);
				Table["Prefab/" + name] = () =>
				{
					GameObject go = Obj(name);
					Add<MeshRenderer>(go).sharedMaterial = Asset<Material>(material);
					Add<BoxCollider>(go).size = new Vector3(1.5f, 1, 1.5f);
					Add<MeshRenderer>(Obj("fire", go, 0, 0, -1));
					return go;
				};
			}
		}

		static GameObject Part(string path) { return (GameObject)Resources.Load(path); }

		static GameObject Wide(GameObject shot, float radius)
		{
			shot.GetComponent<SphereCollider>().radius = radius;
			return shot;
		}

		// A beam along the object's forward, across the play field.
		static GameObject Beam<T>(string name, float width) where T : AttackBase
		{
			GameObject go = Tagged(Obj(name), "Attack");
			BoxCollider box = Add<BoxCollider>(go);
			box.isTrigger = true;
			box.center = new Vector3(0, 0, 20);
			box.size = new Vector3(width, 1, 40);
			Add<MeshRenderer>(go).sharedMaterial = Asset<Material>(name);
			Add<T>(go).hitEffectPrefab = Part("play/Effect");
			return go;
		}

		// The laser's particles fly forward and hit what is on the Enemy layer.
		static GameObject LaserBlaster()
		{
			GameObject go = Tagged(Obj("LaserBlaster"), "Attack");
			ParticleEmitter emitter = Add<ParticleEmitter>(go);
			emitter.worldVelocity = new Vector3(0, 0, 40);
			emitter.minEmission = emitter.maxEmission = 30;
			emitter.minSize = emitter.maxSize = 0.6f;
			Add<ParticleAnimator>(go);
			WorldParticleCollider hits = Add<WorldParticleCollider>(go);
			hits.collidesWith = 1 << LayerMask.NameToLayer("Enemy");
			hits.sendCollisionMessage = true;
			Add<ParticleRenderer>(go).sharedMaterial = Asset<Material>("LaserBlaster");
			LaserBlaster laser = Add<LaserBlaster>(go);
			laser.ratio = 10;
			laser.hitEffectPrefab = Part("play/Effect");
			return go;
		}
	}
}
