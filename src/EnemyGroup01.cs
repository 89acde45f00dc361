/*
 * Ten enemies, spawning from the start, follow one 12-point diagonal zigzag. Each leg crosses
 * between columns 7 and 1 while dropping one row, from row 1 down to row 10, and the path ends at
 * column 8 on row 11.
 */
using UnityEngine;

public class EnemyGroup01 : EnemyGroup {

    public EnemyGroup01() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 12;
        
        // 動き
        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        // The start point sits one column off the left edge and a seventh of a row above the top,
        // because a negative row gives a screen y above sh.
        float[,] pattern ={
            {-1, -1.0f / 7.0f}, {7, 1}, {1, 2}, {7, 3},{1, 4}, {7, 5},
            {1, 6}, {7, 7}, {1, 8}, {7, 9}, {1, 10},
            {8, 11}
        };
        
        SetRoute(pattern);
    }

    /// <summary>
    /// 出現準備
    /// </summary>
    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        enemyNum[0] = allNum / enemyGroupNum;
        
        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyLinear(0, route[i]);
        return myScript;
    }
}
