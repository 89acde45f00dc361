/*
 * The main game's enemy spawner, on the object "EnemyGenerator" in the play scene. Awake registers
 * it with GameManager, hands the enemy prefabs to EnemyGroup and makes every formation, then
 * EachAwake builds the stage's table. Each frame the current formation runs, and when it has
 * spawned everything and its enemies are gone the next row of the table starts. enemyTable rows
 * are { type passed to Ready (the prefab number), index into enemies }; -1 ends a table. A stage's
 * table is its formations from stageTable followed by its boss; readying the boss raises the boss
 * flag, and the boss appear sequence starts once the boss is there. When that last boss is gone,
 * the boss death sequence starts (a boss before it, as in the boss rush, only holds the next row).
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
	// 敵のプレハブ: 0-12 ザコ (EnemyParam.TYPE の順), 13-15 中ボス 01-03, 16 ゴースト (EnemyParam.TYPE.GOAST), 17-24 ボス 1-8面
	public GameObject[] enemyPrefab;
	// ボス登場の演出
	public GameObject bossAppearPrefab;
	// ボス撃破の演出 (面の最後のボスが倒されたら)
	public GameObject bossDeathPrefab;

	// enemies の番号: 0-16 EnemyGroup00-16, 17-21 EnemyGroupMiddle00-04, 22-29 EnemyGroupBoss00-07
	public const int GROUP_MIDDLE = 17;
	public const int GROUP_BOSS = 22;

	// 編隊ごとの敵の種類 (enemyPrefab の番号)。5面のボスは経路の3点目まで読むので3点以上の編隊で出る
	public static readonly int[] TYPE_TABLE = {
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 0, 1, 2, 3,
		13, 14, 15, 13, 14,
		17, 18, 19, 20, 22, 21, 23, 24,
	};

	// 面ごとの編隊 (enemies の番号)。この後にその面のボス (GetBossType) が出る
	public static readonly int[][] STAGE_TABLE = {
		new int[]{ 0, 1, 2, 3, 17, 4, 5 },
		new int[]{ 6, 7, 8, 9, 18, 10, 11 },
		new int[]{ 12, 13, 0, 2, 19, 4, 6 },
		new int[]{ 14, 15, 1, 3, 20, 5, 7 },
		new int[]{ 16, 8, 9, 10, 21, 11, 12 },
		new int[]{ 13, 14, 15, 16, 17, 18, 6 },
		new int[]{ 7, 8, 19, 11, 20, 12, 21 },
		new int[]{ 22, 23, 24, 25, 27, 26, 28 },	// ボスラッシュ: 表の n 番目は n面のボス
		new int[]{ 0, 2, 4, 17, 6, 8, 10, 19 },
		new int[]{ 1, 3, 5, 18, 7, 9, 11, 20 },
		new int[]{ 12, 13, 14, 15, 16, 21 },
	};

	protected int tableMax;
	protected int[][] enemyTable;
	protected int[] enemyTypeTable;
	protected int tableNumber;
	protected EnemyGroup enemy;
	protected EnemyGroup[] enemies;
	protected bool flagGC;

	// ボス撃破後の待ち時間
	protected const float WAIT_TIME = 2.0f;
	protected float waitTime;
	private bool isBossAppear;

	void Awake()
	{
		GameManager.SetEnemyGeneratorClass( this );
		EnemyGroup.InitEnemyGroup( enemyPrefab );

		enemies = new EnemyGroup[]{
			new EnemyGroup00(), new EnemyGroup01(), new EnemyGroup02(), new EnemyGroup03(), new EnemyGroup04(),
			new EnemyGroup05(), new EnemyGroup06(), new EnemyGroup07(), new EnemyGroup08(), new EnemyGroup09(),
			new EnemyGroup10(), new EnemyGroup11(), new EnemyGroup12(), new EnemyGroup13(), new EnemyGroup14(),
			new EnemyGroup15(), new EnemyGroup16(),
			new EnemyGroupMiddle00(), new EnemyGroupMiddle01(), new EnemyGroupMiddle02(), new EnemyGroupMiddle03(),
			new EnemyGroupMiddle04(),
			new EnemyGroupBoss00(), new EnemyGroupBoss01(), new EnemyGroupBoss02(), new EnemyGroupBoss03(),
			new EnemyGroupBoss04(), new EnemyGroupBoss05(), new EnemyGroupBoss06(), new EnemyGroupBoss07(),
		};
		for( int i = 0; i < enemies.Length; i++ )
		{
			enemies[i].Init();
			enemies[i].SetId( i );
		}
		enemyTypeTable = TYPE_TABLE;

		EachAwake();
	}

	void Start()
	{
		EachStart();
	}

	void Update()
	{
		if( waitTime > 0 )
		{
			waitTime -= Time.deltaTime;
			return;
		}
		EachUpdate();
	}

	// 面の表を作る
	protected virtual void EachAwake()
	{
		int[] stage = STAGE_TABLE[GameManager.GetStageNumber() - 1];
		// そのボス (プレハブ 17-24) を出す編隊
		int boss = System.Array.IndexOf( enemyTypeTable, 17 + GetBossType() - (int)ENEMY_TYPE.BOSS_WHOLE, GROUP_BOSS );

		tableMax = stage.Length + 2;
		enemyTable = new int[tableMax][];
		for( int i = 0; i < stage.Length; i++ )
		{
			enemyTable[i] = new int[]{ enemyTypeTable[stage[i]], stage[i] };
		}
		enemyTable[tableMax - 2] = new int[]{ enemyTypeTable[boss], boss };
		enemyTable[tableMax - 1] = new int[]{ -1, -1 };

		enemy = enemies[ enemyTable[0][1] ];
	}

	protected virtual void EachStart()
	{
	}

	protected virtual void EachUpdate()
	{
		// ボスが出たら登場演出
		if( isBossAppear && GameManager.GetBossObject() != null )
		{
			isBossAppear = false;
			Instantiate( bossAppearPrefab );
		}

		// 敵がいなくなったら次の敵を出す
		if( enemy.Update() || !enemy.IsDisappearEnemy() )
		{
			return;
		}

		// 表の終わり: ボスが倒されたら撃破の演出を一度だけ出す
		if( enemyTable[tableNumber][0] == -1 )
		{
			if( bossDeathPrefab != null )
			{
				Instantiate( bossDeathPrefab );
				bossDeathPrefab = null;
			}
			return;
		}

		enemy = enemies[ enemyTable[tableNumber][1] ];
		enemy.Ready( enemyTable[tableNumber][0] );
		tableNumber++;

		// 最後の行はその面のボス
		if( enemyTable[tableNumber][0] == -1 )
		{
			GameManager.SetBossAppearFlag();
			isBossAppear = true;
		}
	}

	public int GetTableNumber()
	{
		return tableNumber;
	}

	// ボスの種類: ENEMY_TYPE.BOSS_WHOLE + ボスの番号 (1-8面は n面のボス、9-11面は GameManager の ExBoss)
	public virtual int GetBossType()
	{
		int stage = GameManager.GetStageNumber();
		if( stage >= (int)GameManager.STAGE_NUMBER.EX_STAGE_9 )
		{
			return (int)ENEMY_TYPE.BOSS_WHOLE + GameManager.GetExBossType( stage );
		}
		return (int)ENEMY_TYPE.BOSS_WHOLE + stage - 1;
	}

	// 次の編隊を出すまで待つ
	public void WaitGenerator()
	{
		waitTime = WAIT_TIME;
	}
}
