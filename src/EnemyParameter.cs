/*
 * A MonoBehaviour base that holds each enemy's tuning values plus static data shared by all
 * enemies: shot prefabs, boss materials, a rank table indexed by game level (0–4) and a stage
 * table indexed by stage number minus one. Awake builds the tables if needed and calls the virtual
 * SetParameter, where subclasses use SetZakoParameter, SetMiddleParameter or SetBossParameter to
 * set shot speed, interval and HP. Awake then scales those values by the level and stage columns
 * and calls EachAwake. LoadEnemyShot must run before GetEnemyShot or SetBossParameter read the
 * shared prefabs and materials.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyParameter : MonoBehaviour 
{
    // パラメータメニュー
    protected enum RATIO_MENU
    {
        /// <summary>
        /// These values index the seven rows of readRankTable. MAX equals the row count.
        /// </summary>
        MOVE_VELOCITY = 0,
        ATTACK_SPAN,
        ANIMTION_SPEED,
        WAY_NUM,
        SHOTGUN_NUM,
        HORMING_NUM,
        DENOMINATOR,

        MAX,
    }

    // 7面ボスの種類 (Enemy.bossType の値)
    public static class ST7_BOSSTYPE
    {
        public const int BACK = 1;
    }

    // 弾の種類
    public enum SHOT_TYPE
    {
        /// <summary>
        /// These values index shotPrefab. MAX (5) sizes that array in LoadEnemyShot.
        /// </summary>
        RING = 0,
        HORMING,
        LASER,
        CIRCLE,
        CHARGE,

        MAX,
    }

    // ゲームのバランス調整
    private enum STAGE_BALANCE
    {
        /// <summary>
        /// These values index the two rows of readStageTable.
        /// </summary>
        RANDOM_ATTACK_TIME = 0,
        DENOMINATOR,
    }

    // 敵機の各種攻撃弾のプレハブ
    static private GameObject[] shotPrefab;

    // 生成機体のランク調整用テーブル
    protected static float[][] readRankTable;
    /// <summary>
    /// Each stage row has eleven columns, read with GetStageNumber() - 1, so stage numbers 1–11 are
    /// covered.
    /// </summary>
    protected static float[][] readStageTable;

    // 移動速度
    public float moveVelocity;

    // 攻撃弾の種類
    public int attackNum = 1;

    // 単発で発射する弾数
    protected int attackNumWay;

    // 各弾を撃つ回数
    protected int attackNumShotGun;
    protected int attackNumHorming;

    // ボスのアイテム停止分のHP
    protected const float HIT_POINT_BOSS_STOP_ITEM = 60.0f;

    // 耐久値
    protected float hitPoint;

    // 発射速度
    protected const float SHOT_VELOCITY_MIN = 10.5f;
    /// <summary>
    /// Shot speed is interpolated between this and SHOT_VELOCITY_MIN by game rank in each
    /// Set*Parameter method.
    /// </summary>
    private const float SHOT_VELOCITY_MAX = 35.0f;
    protected float shotVelocity;

    // 次の炎を発射するまでに必要な待ち時間
    protected float attackTime;

    // 発射間隔とHPの定数
    private const float ATTACK_WAIT_ZAKO = 1.75f;
    private const float ATTACK_WAIT_BOSS = 0.4f;
    private const float RANK_ATTACK_WAIT = 0.1f;
    private const float HIT_POINT_ZAKO = 1.0f;
    private const float HIT_POINT_MIDDLE = 30.0f;
    private const float HIT_POINT_BOSS = 80.0f;
    private const float HIT_POINT_MIDDLE_STAGE = 5.0f;
    private const float ATTACK_WAIT_MIDDLE_STAGE = 0.08f;
    protected float waitAttackTime;

    // 素材アニメーションのスピード
    protected float animSpeed;

    // ステージ素材
    protected static UnityEngine.Material[] sRefMaterial;
    protected float defaultColor;
    protected float targetColor;
    protected float changeColor;
    protected Color setColor;
    protected UnityEngine.Material refMaterial;
    protected string colorName;

    // ステージごとの敵機の出現頻度に影響する乱数
    protected float waitRandomAttackTime;
    protected int denominator;

    // ゲームスコア
    protected const int SCORE_ZAKO = 10;
    protected const int SCORE_MIDDLE = 50;
    protected const int SCORE_BOSS_PART = 50;
    protected const int SCORE_BOSS_CORE = 100;

    /// <summary>
    /// The order matters. SetParameter must set waitAttackTime and shotVelocity first, because the
    /// rank scaling below multiplies the values it leaves.
    /// </summary>
    void Awake()
    {
        // The tables are static, so only the first Awake in a run builds them, unless
        // LoadEnemyShot has already built them with the same values.
        if (readRankTable == null)
        {
            // ランク調整用テーブル
            readRankTable =
                new
                float[][] {
						new float[] {0.7f, 0.85f, 1f, 1f, 1f},
						new float[] {3f,  2f,  1,  1,  1},
						new float[] {0.25f, 0.5f,  1,  1,  1},
						new float[] {1f, 3f, 5, 5, 5},
						new float[] {1f, 3f, 5, 5, 7},
						new float[] {1f, 1f, 2, 3, 3},
						new float[] {13f, 5f, 0f, -2f, -3f}};

            readStageTable =
                new
                float[][] {
						new float[] {1f, 0.6f, 0.5f, 0.4f, 0.3f, 0.3f, 0.2f, 0.2f, 0.5f, 0.2f, 0.2f},
						new float[] {12f, 7f, 6f, 5f, 6f, 5f, 5f, 9f, 10f, 7f, 5f}};
        }

        // パラメータを指定（オーバーライド可能）
        SetParameter();

        //ゲームレベルを参照
        int level = GameManager.GetGameLevel();
        // The cast truncates the way count to 1, 3 or 5 by level. At levels 2–4 the count is
        // raised to attackNum when that is larger, so attackNum 7 at level 3 yields 7 ways.
        float numWay = (int)readRankTable[(int)RATIO_MENU.WAY_NUM][level];

        //ゲームレベルが高難易度以外
        if(2 <= level && level <= 4)
        {
            //同時弾数が下回っている場合
            if(attackNum > numWay)
            {
                //最低数を撃たせる
                numWay = attackNum;
            }
        }

        // パラメータを指定
        moveVelocity *= readRankTable[(int)RATIO_MENU.MOVE_VELOCITY][level];
        // ATTACK_SPAN triples the interval at level 0, doubles it at level 1 and leaves it
        // unchanged at levels 2–4.
        waitAttackTime *= readRankTable[(int)RATIO_MENU.ATTACK_SPAN][level];
        // animSpeed is assigned here after SetParameter, so this table value (0.25, 0.5 or 1) is
        // what remains after Awake.
        animSpeed = readRankTable[(int)RATIO_MENU.ANIMTION_SPEED][level];
        attackNumWay = (int)numWay;
        attackNumShotGun = (int)readRankTable[(int)RATIO_MENU.SHOTGUN_NUM][level];
        attackNumHorming = (int)readRankTable[(int)RATIO_MENU.HORMING_NUM][level];

        //ステージバランスのパラメータを指定
        int stageIndex = GameManager.GetStageNumber() - 1;
        // For example, stage 1 reads column 0: a random attack time of 1 and a stage denominator
        // of 12.
        waitRandomAttackTime = readStageTable[(int)STAGE_BALANCE.RANDOM_ATTACK_TIME][stageIndex];
        // The stage and level values are added. Stage 1 at level 0 gives 12 + 13 = 25, while stage
        // 7 at level 4 gives 5 + (-3) = 2.
        denominator = (int)readStageTable[(int)STAGE_BALANCE.DENOMINATOR][stageIndex] + (int)readRankTable[(int)RATIO_MENU.DENOMINATOR][level];

        // 最高難易度の最初のステージの調整
        if (level == 4 && stageIndex == 0)
        {
            // At level 4 on stage 1, the random attack time becomes 1 × 0.6 = 0.6.
            waitRandomAttackTime *= 0.6f;
        }

        // 各クラスのAwake関数（オーバーライド可能）
        EachAwake();
    }

    //--------------------------------------------------------------------
    // 各クラスのAwake（オーバーライド可能）
    protected virtual void EachAwake()
    {

    }

    //--------------------------------------------------------------------
    // パラメータを指定（オーバーライド可能）
    protected virtual void SetParameter()
    {

    }

    /// <summary>
    /// gameRank is rank minus one, in 0–9 against hardRank 9. At rank 10, speed is 10.5 + 24.5 × 1
    /// = 35 and the interval is (1.75 + 0.1 × 0) × 2.5 = 4.375. At rank 1, speed is 10.5 and the
    /// interval is (1.75 + 0.9) × 2.5 = 6.625.
    /// </summary>
    protected virtual void SetZakoParameter()
    {
        // ゲームランクを参照
        float gameRank = GameManager.GetGameRank() - 1;

        //最高難易度
        float hardRank = 9.0f;

        //ゲームループを参照
        int loop = GameManager.GetGameLoop();

        // 補間する速度を指定
        float add = SHOT_VELOCITY_MAX - SHOT_VELOCITY_MIN;

        // 発射速度を指定
        shotVelocity = SHOT_VELOCITY_MIN + add * (gameRank / hardRank);

        // 発射間隔を指定
        waitAttackTime = ATTACK_WAIT_ZAKO + RANK_ATTACK_WAIT * (hardRank - gameRank);

        //発射間隔を長く
        waitAttackTime *= 2.5f;

        //初回攻撃の時間を指定
        if (gameRank == hardRank)
        {
            // At top rank, attackTime starts at 70% of the wait, so the first shot comes 30%
            // sooner; 4.375 × 0.7 = 3.0625 leaves about 1.31 s.
            attackTime = waitAttackTime * 0.7f;
        }

        //ゲームループ回数に応じたHP
        hitPoint = HIT_POINT_ZAKO * loop;
    }

    /// <summary>
    /// The interval is 2 s for the first two mid-bosses and 4 s for the third. It shrinks by 0.08 s
    /// per stage and is clamped at 0.05 s. If the name matches none of the three, the interval
    /// keeps its prior value before the stage reduction.
    /// </summary>
    protected virtual void SetMiddleParameter()
    {
        // ゲームランクを参照
        float gameRank = GameManager.GetGameRank() - 1;

        //最高難易度
        float hardRank = 9.0f;

        // ゲームのステージナンバーを参照
        int stageNumber = GameManager.GetStageNumber();

        //名前を参照
        string name = gameObject.name;

        //中ボスの種類を特定
        int ID = -1;
        if (name.CompareTo("middle_boss_01(Clone)") == 0)
        {
            ID = 0;
        }
        else if (string.Compare(name, "middle_boss_02(Clone)") == 0)
        {
            ID = 1;
        }
        else if (string.Compare(name, "middle_boss_03(Clone)") == 0)
        {
            ID = 2;
        }

        // 補間する速度を指定
        float add = SHOT_VELOCITY_MAX - SHOT_VELOCITY_MIN;

        // 発射速度を指定
        shotVelocity = SHOT_VELOCITY_MIN + add * (gameRank / hardRank);

        // 発射間隔を指定
        if (ID == 0)
        {
            waitAttackTime = 2;
        }
        else if (ID == 1)
        {
            waitAttackTime = 2;
        }
        else if (ID == 2)
        {
            waitAttackTime = 4;
        }

        //ステージごとに難易度を調整
        waitAttackTime -= stageNumber * ATTACK_WAIT_MIDDLE_STAGE;

        //最低間隔
        if (waitAttackTime < 0.05f)
        {
            // The clamp keeps the interval positive, for example on high stages combined with the
            // level multipliers below.
            waitAttackTime = 0.05f;
        }
        
        //初回攻撃の時間を指定
        if (gameRank == hardRank)
        {
            attackTime = waitAttackTime * 0.75f;
        }

        //ステージに応じたHP
        hitPoint = HIT_POINT_MIDDLE + HIT_POINT_MIDDLE_STAGE * stageNumber;
        // HP is 30 + 5 × stage, so stage 5 gives 55. Levels 0–1 halve it to 27.5. Level 3 halves
        // the interval and gives 66 HP. Level 4 quarters the interval and gives 82.5 HP.
        int level = GameManager.GetGameLevel();

        // もしイージーで戦う場合
        if (level < 2)
        {
            hitPoint /= 2;
        }
        
        //高難易度の調整
        switch(level)
        {
            case 3:
                waitAttackTime *= 0.5f;
                hitPoint *= 1.2f;
            break;
            
            case 4:
                waitAttackTime *= 0.25f;
                hitPoint *= 1.5f;
            break;
        }

    }

    /// <summary>
    /// Speed uses the same rank interpolation. The interval is (0.4 + 0.1 × (9 - gameRank)) × 3:
    /// 1.2 s at rank 10 and 3.9 s at rank 1. Base HP is 80 on loop 1, otherwise 80 × loop - 40 ×
    /// loop, which is 80 on loop 2 and 120 on loop 3. Ranks 1 and 2 scale that by 0.5 and 0.75.
    /// </summary>
    protected virtual void SetBossParameter()
    {
        // ゲームランクを参照
        float gameRank = GameManager.GetGameRank() - 1;

        //最高難易度
        float hardRank = 9.0f;

        //ゲームループを参照
        int loop = GameManager.GetGameLoop();

        // 補間する速度を指定
        float add = SHOT_VELOCITY_MAX - SHOT_VELOCITY_MIN;

        // 発射速度を指定
        shotVelocity = SHOT_VELOCITY_MIN + add * (gameRank / hardRank);

        // 発射間隔を指定
        waitAttackTime = ATTACK_WAIT_BOSS + RANK_ATTACK_WAIT * (hardRank - gameRank);

        //発射間隔を長く
        waitAttackTime *= 3;

        //初回攻撃の時間を指定
        if (gameRank == hardRank)
        {
            attackTime = waitAttackTime * 0.75f;
        }

        //ゲームループ回数に応じたHP
        if (loop == 1)
        {
            hitPoint = HIT_POINT_BOSS;
        }
        else
        {
            hitPoint = HIT_POINT_BOSS * loop;
            hitPoint -= 40 * loop;
        }

        //イージー以下の難易度調整
        if (gameRank == 0)
        {
            hitPoint *= 0.5f;
        }
        if (gameRank == 1)
        {
            hitPoint *= 0.75f;
        }

        // ボス種類に応じたHP調整
        int stageNumber = GameManager.GetStageNumber();
        // The empty defaults mean a bossType outside BOSS_WHOLE to BOSS_WHOLE + 7 runs the name
        // loop zero times, so hitPoint keeps the base value.
        string[] enemyName = new string[0];
        float[] enemyHitPoint = new float[0];
        int bossLength = 0;

        //ボスの種類の乱数
        int bossType = GameManager.GetBossType();

        //HPの倍率
        float hpRatio = 1;

        //イベント時
        if(stageNumber == 8
             || SceneManager.GetActiveScene().name == "event")
        {
            //ボスの種類の乱数
            int num = GameManager.GetEnemyTableNumber();
            // On stage 8 or in the "event" scene, the boss type comes from the enemy table number
            // instead: 1 maps to BOSS_WHOLE, 2 to BOSS_WHOLE + 1, and so on. Part HP is also
            // halved through hpRatio.
            bossType = ((int)ENEMY_TYPE.BOSS_WHOLE+ (num - 1));

            hpRatio = 0.5f;
        }

        //倍率定数
        float num_4 = 4;
        float num_8 = 8;
        
        //ボスの種類ごとにHPを変化
        if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE)
        {
            // Index 0 is the whole boss's clone name and the rest are part names. With base HP 80,
            // this gives core 80, back and front 320 each, and each wing 640.
            bossLength = 5;
            enemyName = new string[]{
                "boss_st1(Clone)",
                "back",
                "front1a",
                "left_wing1a",
                "right_wing1a"};
            
            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_4,
                hitPoint * num_4,
                hitPoint * num_8,
                hitPoint * num_8};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 1)
        {
            // For this type the arms take 9× and the legs take 7× the base HP.
            num_8 = 9;
            float num = 7;
            bossLength = 5;
            enemyName = new string[]{
                "boss_st2(Clone)",
                "left_arm1",
                "left_leg1",
                "right_arm1",
                "right_leg1"};

            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_8,
                hitPoint * num,
                hitPoint * num_8,
                hitPoint * num};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 2)
        {
            // Each wing here takes 3.3 × 2 = 6.6× the base HP.
            num_4 = 3.3f;
            num_8 = 9;
            float num = 2;
            bossLength = 7;
            enemyName = new string[]{
                "boss_st3(Clone)",
                "back",
                "front",
                "left_arm1",
                "right_arm1",
                "left_wing",
                "right_wing"};

            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_4,
                hitPoint * num_8,
                hitPoint * num_8,
                hitPoint * num_8,
                hitPoint * num_4 * num,
                hitPoint * num_4 * num};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 3)
        {
            num_4 = 4f;
            num_8 = 8;
            bossLength = 5;
            enemyName = new string[]{
                "boss_st4(Clone)",
                "back",
                "front",
                "left_wing1",
                "right_wing1"};

            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_4,
                hitPoint * num_4,
                hitPoint * num_8,
                hitPoint * num_8};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 4)
        {
            num_8 = 8;
            bossLength = 5;
            enemyName = new string[]{
                "boss_st5(Clone)",
                "bl_arm1",
                "br_arm1",
                "fl_arm1",
                "fr_arm1"};

            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_8,
                hitPoint * num_8,
                hitPoint * num_8,
                hitPoint * num_8};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 5)
        {
            num_8 = 6;            
            num_4 = 4;
            bossLength = 5;
            enemyName = new string[]{
                "boss_st6(Clone)",
                "back",
                "front",
                "left_wing1",
                "right_wing1"};

            enemyHitPoint = new float[]{
                hitPoint,
                hitPoint * num_4,
                hitPoint * num_4,
                hitPoint * num_8,
                hitPoint * num_8};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 6)
        {
            num_8 = 14.0f;
            num_4 = 5.3f;
            bossLength = 5;
            enemyName = new string[]{
                "boss_st7(Clone)",
                "back1",
                "front1",
                "left_wing1",
                "right_wing1"};
            enemyHitPoint = new float[]{
                    hitPoint,
                    hitPoint * num_8,
                    hitPoint * num_8,
                    hitPoint * num_4,
                    hitPoint * num_4};
        }
        else if (bossType == (int)ENEMY_TYPE.BOSS_WHOLE+ 7)
        {
            num_8 = 5;
            num_4 = 3;
            // This type resets hpRatio to 1, so it keeps full HP even when the event halving was
            // set above.
            hpRatio = 1;
            bossLength = 8;
            enemyName = new string[]{
                "boss_st8(Clone)",
                "back",
                "front_left",
                "front_right",
                "left_arm1",
                "left_wing1",
                "right_arm1",
                "right_wing1"};
            enemyHitPoint = new float[]{
                    hitPoint,
                    hitPoint * num_4,
                    hitPoint * num_8,
                    hitPoint * num_8,
                    hitPoint * num_8,
                    hitPoint * num_8,
                    hitPoint * num_8,
                    hitPoint * num_8};
        }

        //動的にHP指定
        for(int i = 0; i < bossLength; i++)
        {	
            // The first matching name sets this object's HP, scaled by hpRatio. With no match,
            // hitPoint stays at the base value and hpRatio is not applied.
            if(name.CompareTo(enemyName[i]) == 0)
            {
                hitPoint = enemyHitPoint[i] * hpRatio;
                break;
            }
        }

        // アニメションスピードを指定
        animSpeed = 1.0f;

        //素材を参照
        refMaterial = sRefMaterial[bossType - (int)ENEMY_TYPE.BOSS_WHOLE];

        // 変更可能な色を指定
        defaultColor = 0.7058824f;
        // The material picked above indexes the eight-entry sRefMaterial by bossType - BOSS_WHOLE,
        // so LoadEnemyShot must have run and bossType must lie in that range. These fields store
        // the color change values along with the "_Color" property name.
        targetColor = 1.0f;
        changeColor = 0.1f;
        colorName = "_Color";
    }


    // Load Static Shot Prehabs
    public static void LoadEnemyShot()
    {
        // 弾のプレハブの数
        int length = (int)SHOT_TYPE.MAX;

        // Prefabは全ての敵機体で使用
        shotPrefab = new GameObject[length];
        // Each slot is filled at the index of its SHOT_TYPE value. A failed Resources.Load leaves
        // that slot null through the "as" cast.
        shotPrefab[(int)SHOT_TYPE.RING] = Resources.Load("Prefab/Attack/EnemyAttackRing") as GameObject;
        shotPrefab[(int)SHOT_TYPE.HORMING] = Resources.Load("Prefab/Attack/EnemyAttackGuideShot") as GameObject;
        shotPrefab[(int)SHOT_TYPE.LASER] = Resources.Load("Prefab/Attack/EnemyAttackLaser") as GameObject;
        shotPrefab[(int)SHOT_TYPE.CIRCLE] = Resources.Load("Prefab/Attack/EnemyShotGun") as GameObject;
        shotPrefab[(int)SHOT_TYPE.CHARGE] = Resources.Load("Prefab/Attack/EnemyAttackCharge") as GameObject;

        for(int i = 0; i < length; i++)
        {
            // One instance of each loaded prefab is created and then passed straight to Destroy,
            // which Unity carries out at the end of the frame.
            Destroy(Instantiate(shotPrefab[i] as GameObject));
        }

        //ボスの素材を事前に参照
        sRefMaterial = new Material[8];

        // Materials boss_st1 to boss_st8 land at indices 0–7, matching bossType - BOSS_WHOLE in
        // SetBossParameter.
        for(int i = 0; i < 8; i++)
        {
            sRefMaterial[i] = Resources.Load("True/Other/boss_st" + (i+1)) as Material;
        }
        
        // ランク調整用テーブル
        readRankTable =
            new
            float[][] {
                    new float[] {0.7f, 0.85f, 1f, 1f, 1f},
						new float[] {3f,  2f,  1,  1,  1},
						new float[] {0.25f, 0.5f,  1,  1,  1},
						new float[] {1f, 3f, 5, 5, 5},
						new float[] {1f, 3f, 5, 5, 7},
						new float[] {1f, 1f, 2, 3, 3},
						new float[] {13f, 5f, 0f, -2f, -3f}};

        // These are the same tables Awake builds. Once they are set here, Awake's null check skips
        // its own build.
        readStageTable =
            new
            float[][] {
						new float[] {1f, 0.6f, 0.5f, 0.4f, 0.3f, 0.3f, 0.2f, 0.2f, 0.5f, 0.2f, 0.2f},
						new float[] {12f, 7f, 6f, 5f, 6f, 5f, 5f, 9f, 10f, 7f, 5f}};
    }


    public static GameObject GetEnemyShot(SHOT_TYPE type)
    {
        // shotPrefab is null until LoadEnemyShot runs, so calling this earlier throws.
        return shotPrefab[(int)type];
    }

}
