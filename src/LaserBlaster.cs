/*
 * Drives a laser made with the legacy ParticleEmitter and ParticleAnimator. The beam follows the
 * player, leans against sideways movement and gets faster particles at higher weapon levels. Start
 * takes the parent as the player and detaches. UpdateEachClass tracks that transform until
 * MyDestroy raises deleteFlag; the particles are then left to die out on their own. Hits come from
 * particle collisions rather than triggers.
 */
using UnityEngine;
//レーザー
public class LaserBlaster : AttackBase
{
    /// <summary>
    /// Strength of the sideways particle force applied when the player moves.
    /// </summary>
    public float ratio;

    private ParticleAnimator refParticleAnimator;
    private ParticleEmitter refParticleEmitter;
    private Vector3 beforePosition;
    private int state;

    private Transform refPlayerTransform;

    private float defaultVelocity;

    private float angle;//煽り角度

    protected override void InitEachClass()
    {
        refParticleAnimator = (ParticleAnimator)GetComponent("ParticleAnimator");
        refParticleEmitter = (ParticleEmitter)GetComponent("ParticleEmitter");

        state = 0;
        waitAttackFrame = 3;

        // The prefab's emitter Z speed becomes the base to which level bonuses are added.
        defaultVelocity = refParticleEmitter.worldVelocity.z;

        //音登録
        hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;


        int level = GameManager.GetWeaponLevel();

        switch (level)
        {
            case 0:
            case 2:
            case 4:
                // Levels 0, 2 and 4 scale damage by 1.25; every other level value, including odd
                // ones, scales it by 3.
                this.attackPoint *= 1.25f;
                break;

            default:
                this.attackPoint *= 3f;
                break;
        }

    }

    void Start()
    {
        beforePosition = refTransform.position;

        this.refPlayerTransform = refTransform.parent;

        refTransform.parent = null;
    }

    protected override void UpdateEachClass()
    {
        if (state == 0)
        {
            int level = GameManager.GetWeaponLevel();

            float velocity = 0;

            // Levels go in pairs: 0-1 add nothing, 2-3 add 2 and 4-5 add 4; any other level leaves
            // velocity at 0.
            switch (level)
            {
                case 0:
                case 1:
                    velocity = this.defaultVelocity;
                    break;
                case 2:
                case 3:
                    velocity = this.defaultVelocity + 2.0f;
                    break;
                case 4:
                case 5:
                    velocity = this.defaultVelocity + 4.0f;
                    break;
                default:
                    break;
            }

            
            refParticleEmitter.worldVelocity = new Vector3(0, 0, velocity);

            refTransform.position = this.refPlayerTransform.position;

            // The change in X since last frame shows which way the player moved sideways.
            Vector3 ber = refTransform.position - beforePosition;

            float angleParam = 15;
            float targetAngle = 0;

            if (ber.x < 0)
            {
                // The force points opposite to the movement, so the particles trail behind a
                // moving player.
                refParticleAnimator.force = Vector3.right * ratio;

                targetAngle = angleParam;
            }
            else if (ber.x > 0)
            {
                refParticleAnimator.force = Vector3.left * ratio;

                targetAngle = -angleParam;
            }
            else
            {
                refParticleAnimator.force = Vector3.zero;
            }

            // Eases the yaw 1/60 of the remaining gap each frame. Starting at 0 with a target of
            // 15, the first frame gives 0.25, and the angle then creeps toward 15.
            this.angle += (targetAngle - this.angle) / 60.0f;
            refTransform.rotation = Quaternion.AngleAxis(this.angle, Vector3.up); 

            beforePosition = refTransform.position;


            if (deleteFlag)
            {
                // Ending is done by stopping emission and letting the animator destroy the object,
                // so particles already in flight finish their life.
                refParticleAnimator.autodestruct = true;

                refParticleEmitter.emit = false;

                refTransform.parent = null;
                
                // Past state 0 the update does nothing further; the animator's autodestruct ends
                // the object.
                state++;
            }
        }
        else
        {
        }
    }

    void OnParticleCollision(GameObject collider)
    {
        if (collider.tag == "Enemy")
        {
            collider.SendMessage("AddDamage", attackPoint);
        }
        else if (collider.tag == "Item")
        {
            collider.SendMessage("AddDamage", attackPoint);
        }

        // The sound plays for every particle collision, whatever was hit.
        MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
    }

    public override void MyDestroy()
    {
        // Only raises the flag; the next UpdateEachClass does the fade-out instead of destroying
        // at once.
        deleteFlag = true;
    }
}
