/*
 * Fires a stream of bullets at a randomly picked enemy on a timer that gets shorter with weapon
 * level. Each shot is shifted sideways from the player by a repeating pattern taken from
 * shot_type_table for the current level. Update handles timing, aiming, the offset, spawning and
 * the extra pause after each full pattern, with counter carrying the position in the pattern
 * between shots.
 */
using UnityEngine;

//常時発射
public class SubValcan01 : AttackBase
{
    //1秒に10発ずつの弾
    private const float WAIT_TIME = 0.1f;

    private const float RADIUS = 1.5f;

	//弾
	public GameObject valcanPrefab;

	//1フレーム容量
	private float time;

    //自機クラスから得る回転値
    private float angle;

	//弾の速さ
	private float valcanSpeed;
	
	//弾の向かう先
	private Vector3 valcanMove;

    //玉をいくつ出すか
    private int numMax;



    //強化系用
    private int state;
    /// <summary>
    /// Seconds between shots: 0.1 minus 0.01 per weapon level, so 0.05 at level 5.
    /// </summary>
    private float waitTime;

    /// <summary>
    /// Position in the current level's pattern; it wraps to 0 after pare shots.
    /// </summary>
    private int counter;

    /// <summary>
    /// One row per weapon level, so level must be 0 to 5. Column 0 is the pattern length, and the
    /// next entries are side offsets in firing order, where 0 is center, odd is right and even
    /// nonzero is left. Columns past the length are -1 and are not reached.
    /// </summary>
    private static int[,] shot_type_table = {
		{  1,  0, -1, -1, -1, -1, -1 },
		{  2,  1,  2, -1, -1, -1, -1 },
		{  3,  0,  1,  2, -1, -1, -1 },
		{  4,  1,  2,  3,  4, -1, -1 },
		{  5,  0,  1,  2,  3,  4, -1 },
		{  6,  1,  2,  3,  4,  5,  6 },
	};

    protected override void InitEachClass()
	{
		refTransform = transform;
        valcanSpeed = 30;

        valcanMove = Vector3.forward * valcanSpeed;

        int level = GameManager.GetWeaponLevel();
        this.waitTime = WAIT_TIME - level * 0.01f;

        this.counter = 0;
	}

    private void RADREV(ref float ang)
    {
        // Brings an angle that went past π or -π by at most one turn back into that range.
        if (ang > 3.1415927f)
        {
            ang = ang - 6.2831855f;
        }
        else if (ang < -3.1415927f)
        {
            ang = ang + 6.2831855f;
        }
    }

    void Update()
    {
        bool up = false;

		//1フレームにつき弾を生成
		time -= Time.deltaTime;
		
		//0秒まで何もしない
		if( time < 0 )
		{
			//------------------------------------------------------------------
			//攻撃ここから
			//------------------------------------------------------------------


			//ねらい済ましやがれ
			GameObject[] objList = GameObject.FindGameObjectsWithTag("Enemy");
			int num = objList.Length;

			// With no enemies nothing fires, but the timer still resets, so the next attempt comes
			// after waitTime.
			if (num != 0)
			{
                //狙いをかざす
                int rand = Random.Range(0, num);

                // A new random target is chosen for each shot, so bursts spread across enemies.
                valcanMove = objList[rand].transform.position - refTransform.position;

                valcanMove = valcanMove.normalized * this.valcanSpeed;


				//攻撃する(敵が存在しなかったらしません)
				Vector3 pos = refTransform.position;

                //弾生成
                GameObject obj = Instantiate(this.valcanPrefab) as GameObject;

                //発射位置(プレイヤーに近い方から発射)
                float dis;

                //弾間
                float playerToRadius = 0.35f;
                Vector3 ve;

				int level = GameManager.GetWeaponLevel();
                
                // The row for the current level and counter gives this shot's side; counter % pare
                // keeps the index inside the row.
                int pare = SubValcan01.shot_type_table[level,0];
                int direction = SubValcan01.shot_type_table[level, counter % pare + 1];


                if (direction != 0)
                {
                    // Integer division pairs the offsets: directions 1 and 2 keep 0.35, directions
                    // 3 and 4 double it to 0.7, and directions 5 and 6 triple it to 1.05.
                    playerToRadius *= (direction + 1) / 2;
                }


				switch( direction )
				{
				case 0:
				default:

                    //通常は無改造
					break;
				case 1:    //右
                case 3:
                case 5:
                    ve = this.valcanMove.normalized;

                    // Atan2(x, z) gives the aim heading from forward, and adding π/2 gives the
                    // perpendicular; the Sin and Cos below use the matching x and z order.
                    dis = Mathf.Atan2(ve.x, ve.z) + 3.1415927f / 2;
                    RADREV(ref dis);

                    pos.x += MyMath.t_Sin(dis) * playerToRadius;
                    pos.z += MyMath.t_Cos(dis) * playerToRadius;

					break;
				case 2:    //左
                case 4:
                case 6:
                    ve = this.valcanMove.normalized;

                    dis = Mathf.Atan2(ve.x, ve.z) - 3.1415927f / 2;
                    RADREV(ref dis);

                    pos.x += MyMath.t_Sin(dis) * playerToRadius;
                    pos.z += MyMath.t_Cos(dis) * playerToRadius;
					break;
				}


                
                this.counter++;

                //指定の回数だけやったら、カウントをリセット
                if (this.counter >= pare)
                {
                    this.counter = 0;

                    // At level 0 the pattern is one center shot and no extra pause; higher levels
                    // pause after each full pattern.
                    if (level != 0)
                    {
                        up = true;
                    }
                }


                // Position is set after counter changes, but the offset was already chosen from
                // the earlier value.
                obj.transform.position = pos;

                obj.GetComponent<Rigidbody>().velocity = valcanMove;

                MySound.Play(MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE);
	        }

			//------------------------------------------------------------------
			//攻撃ここまで
			//------------------------------------------------------------------

			time = this.waitTime;

            if (up)
            {
                // Adds a full base wait on top of the level wait. At level 2, for example, the
                // shots come center, right, left, each 0.08 s apart, then 0.18 s before the next
                // pattern.
                time += WAIT_TIME;
            }
		}
	}

    public override void MyDestroy()
    {
        Destroy(this.gameObject);
    }
}
