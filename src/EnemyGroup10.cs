/*
 * Ten enemies in one file enter off the left on row 1, travel to column 4, dip to row 4.5 and head
 * out toward column 8 on row 1. The route goes to CreateEnemyCircle with moveType 6, which
 * forwards 0 as its extra argument.
 */
using UnityEngine;

public class EnemyGroup10 : EnemyGroup {

    public EnemyGroup10() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 4;

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        float[,] pattern ={
            {-1, 1}, {4, 1}, {4, 4.5f}, {8, 1}
        };

        SetRoute(pattern);
    }

    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        enemyNum[0] = allNum / enemyGroupNum;

        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyCircle(6, route[i]);
        return myScript;
    }
}
