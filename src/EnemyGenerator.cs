/*
 * The main game's enemy spawner, on an object in the play scene. Awake registers it with
 * GameManager and hands the enemy prefabs to EnemyGroup; then each frame the current formation
 * runs, and when it has spawned everything and its enemies are gone the next row of the stage's
 * table starts. enemyTable rows are { type passed to Ready, index into enemies }; -1 ends a table.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
	// 敵のプレハブ (EnemyParam.TYPE の順)
	public GameObject[] enemyPrefab;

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

	void Awake()
	{
		GameManager.SetEnemyGeneratorClass( this );
		EnemyGroup.InitEnemyGroup( enemyPrefab );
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

	protected virtual void EachAwake()
	{
	}

	protected virtual void EachStart()
	{
	}

	protected virtual void EachUpdate()
	{
	}

	public int GetTableNumber()
	{
		return tableNumber;
	}

	public virtual int GetBossType()
	{
		return 0;
	}

	// 次の編隊を出すまで待つ
	public void WaitGenerator()
	{
		waitTime = WAIT_TIME;
	}
}
