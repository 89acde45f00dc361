/*
 * Spawns a set of RollingHammer02 hammers spaced evenly around this object, with count and spin
 * size set by the weapon level. The hammers are made children, so each hammer's StartEachClass
 * picks this object as the center to orbit. MyDestroy removes every hammer that is left, then this
 * object.
 */
using UnityEngine;

public class RollingHammer01 : AttackBase
{
    public GameObject rollingHammerPrefab;
    protected GameObject[] rollingHammerObject;

    protected override void StartEachClass()
    {
        int level = GameManager.GetWeaponLevel();

        int num = 1;

        float rad = 0;

        // Level n uses 5 times (1 + 0.1 n), so 5 at level 0 and 7.5 at level 5, with n + 1
        // hammers; a level outside 0 to 5 keeps 5 and a single hammer.
        float velocity = 0;
        velocity = 5f;

        switch (level)
        {
            case 0:
                velocity *= 1f;
                num = 1;
                break;
            case 1:
                velocity *= 1.1f;
                num = 2;
                break;
            case 2:
                velocity *= 1.2f;
                num = 3;
                break;
            case 3:
                velocity *= 1.3f;
                num = 4;
                break;
            case 4:
                velocity *= 1.4f;
                num = 5;
                break;
            case 5:
                velocity *= 1.5f;
                num = 6;
                break;
            default:
                break;
        }

        rollingHammerObject = new GameObject[num];

        for (int i = 0; i < num; i++)
        {
            rollingHammerObject[i] = GameObject.Instantiate(rollingHammerPrefab) as GameObject;
            rollingHammerObject[i].transform.position = refTransform.position;
            // Parenting has to happen before the hammer's StartEachClass runs, because that is
            // where it reads its parent as the center.
            rollingHammerObject[i].transform.parent = refTransform;

            RollingHammer02 rhScript = (RollingHammer02)rollingHammerObject[i].GetComponent("RollingHammer02");

            // Even spacing in radians; with 4 hammers this gives 0, π/2, π and 3π/2 before RADREV
            // adjusts it.
            rad = 2 * 3.1415927f / num * i;

            this.RADREV(ref rad);

            // The computed velocity goes into Set's fourth argument, which RollingHammer02 stores
            // as its orbit radius.
            rhScript.Set(i, attackPoint, rad, velocity);
        }
    }

    public override void MyDestroy()
    {
        int num = rollingHammerObject.Length;

        for (int i = 0; i < num; i++)
        {
            // The null check skips hammers that have already been destroyed.
            if (rollingHammerObject[i] != null)
            {
                Destroy(rollingHammerObject[i]);
            }
        }

        Destroy(this.gameObject);
    }
}
