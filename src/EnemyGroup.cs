/*
 * Spawns one enemy formation over time. A subclass's Init fills route and appearTime for each
 * subgroup, and Ready sets the counts and restarts the clock. Update then runs every frame and
 * creates enemies through the subclass's CreateEnemy until the remaining total reaches zero. All
 * formations share static state: the prefabs, grid sizes taken from the screen, and the game-wide
 * enemy object array. InitEnemyGroup sets that state and must run before any Init, because the
 * SetRoute helpers read sh and the grid sizes. Paths are written in grid cells and converted to
 * points on the world plane y = 0, and IsDisappearEnemy reports when every tracked enemy object is
 * gone.
 */
using UnityEngine;

public class EnemyGroup {
    /// <summary>
    /// These bounds go to the int overload of Random.Range, which excludes the maximum, so
    /// subclasses add 0, 1 or 2 to their counts.
    /// </summary>
    protected const int RANDOM_MIN = 0;
    protected const int RANDOM_MAX = 3;
    /// <summary>
    /// Indexed by enemyType, which Ready sets, so every enemy of one formation comes from the same
    /// prefab.
    /// </summary>
    protected static GameObject[] enemyPrefab;
    protected static float grid;
    protected static float gridBoss;
    protected static float gridW;
    protected static float gridH;
    protected static float gridBossW;
    protected static float gridBossH;
    protected static float sw;
    protected static float sh;
    /// <summary>
    /// Array taken from GameManager and shared by every formation; each new enemy object is stored
    /// at index allNum, so its length must exceed the largest allNum any formation sets.
    /// </summary>
    protected static GameObject[] refEnemyObject;

    /// <summary>
    /// Enemies still to be spawned across all subgroups; Update stops creating once this reaches 0.
    /// </summary>
    protected int allNum;
    /// <summary>
    /// Number of subgroups; each index i has its own route[i], appearTime[i], enemyNum[i] and
    /// enemyScript[i].
    /// </summary>
    protected int enemyGroupNum;
    protected int enemyType;
    protected int state;
    /// <summary>
    /// Last enemy spawned for each subgroup; Update tests it before spawning the next one of that
    /// subgroup.
    /// </summary>
    protected Enemy[] enemyScript;
    protected int[] enemyNum;
    /// <summary>
    /// Delay in seconds, measured from startTime, before subgroup i may spawn.
    /// </summary>
    protected float[] appearTime;
    protected float startTime;
    /// <summary>
    /// route[i] holds the points for subgroup i, in world coordinates once SetRoute has run or a
    /// CreateEnemy override has filled it.
    /// </summary>
    protected Vector3[][] route;
    /// <summary>
    /// One value per route point, handed as a whole array to every enemy made by
    /// CreateEnemyLinearSpeed.
    /// </summary>
    protected float[] routeSpeed;
    protected int enemyId;

	// Use this for initialization
	public EnemyGroup() {
	}

    public static void InitEnemyGroup(GameObject[] prefab) {
        enemyPrefab = prefab;

        sw = Screen.width;
        sh = Screen.height;
        
        grid = sw / 8;
        gridBoss = sw / 6;

        // Screen width is split into 8 columns, and a row is a column minus 12.495 percent. For
        // example, sw = 800 gives gridW = 100 and gridH ≈ 87.5. The boss grid uses 6 columns, so
        // sw = 600 gives gridBossW = 100.
        gridW = sw / 8.0f;
        gridH = gridW - gridW * 0.12495001f;
        gridBossW = sw / 6.0f;
        gridBossH = gridBossW - gridBossW * 0.12495001f;
        
        refEnemyObject = GameManager.GetEnemyObjectArray();
    }

    public virtual void Init() {
    }

    public virtual void SetId(int id) {
        this.enemyId = id;
    }

	public virtual void Ready(int type) {
	}

	/// <summary>
	/// Returns false once everything has been spawned and true before that, so the caller can tell
	/// when the spawning phase ends; clearing is checked separately with IsDisappearEnemy. Each
	/// call spawns at most one enemy per subgroup.
	/// </summary>
	public virtual bool Update() {
        if (allNum == 0) {
            return false;
        }

        // 敵キャラの数だけ繰り返し
        for (int i = 0; i < enemyGroupNum; i++) {
            // グループ内の残り敵数が0でなければ
            if (enemyNum[i] != 0) {
                // A subgroup spawns only when it has no enemy yet or its last enemy's IsInvalid()
                // returns false.
                if ((enemyScript[i] == null) || (!enemyScript[i].IsInvalid())) {
                    // Elapsed time must strictly exceed the delay: with appearTime 2.0, subgroup
                    // spawning begins once more than 2 s have passed since Ready.
                    if (appearTime[i] < Time.time - startTime) {
                        // CreateEnemy runs before allNum is decremented, so the Create helpers
                        // store the object at refEnemyObject[allNum] using the count that still
                        // includes it, e.g. index 10 for the first of 10.
                        enemyScript[i] = CreateEnemy(i);
                        enemyScript[i].SetId(enemyId);
                        enemyNum[i]--;
                        allNum--;
                    }
                }
            }
        }

        return true;
	}

    /// <summary>
    /// 敵1体の動き
    /// </summary>
    /// <param name="pattern"></param>
    protected virtual void SetRoute(float[,] pattern) {
        // Applies one path to every subgroup. pattern[j,0] is a column and pattern[j,1] a row
        // counted down from the top edge, and route[i].Length points are read, so the pattern
        // needs at least that many rows. With sw = 800 and sh = 1200, {7, 1} becomes screen (700,
        // ≈1112.5); column -1 or a negative row lies off the left or top edge.
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
        
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[j, 0] * gridW;
                route[i][j].y = sh - pattern[j, 1] * gridH;
                // z is the depth ScreenToWorldPoint needs, taken from the camera's height.
                route[i][j].z = cameraY;
            }
        }
        // All screen values are filled before any are converted in place; the y of each converted
        // point is then forced to 0 so every point lies on the play plane.
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    /// <summary>
    /// 敵1グループの動き
    /// </summary>
    /// <param name="pattern"></param>
    protected virtual void SetRoute(float[][,] pattern) {
        // Each subgroup reads its own pattern[i], so subgroups may have paths of different
        // lengths.
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
       
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[i][j, 0] * gridW;
                route[i][j].y = sh - pattern[i][j, 1] * gridH;
                route[i][j].z = cameraY;
            }
        }
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    /// <summary>
    /// With a rectangular array every subgroup must use the same number of points.
    /// </summary>
    protected virtual void SetRoute(float[,,] pattern) {
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
        
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[i, j, 0] * gridW;
                route[i][j].y = sh - pattern[i, j, 1] * gridH;
                route[i][j].z = cameraY;
            }
        }
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    /// <summary>
    /// Same conversion as SetRoute, but on the 6-column boss grid: with sw = 600, {3, 1} maps to x
    /// = 300, y = sh − 87.5.
    /// </summary>
    protected virtual void SetRouteBoss(float[,] pattern) {
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
        
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[j, 0] * gridBossW;
                route[i][j].y = sh - pattern[j, 1] * gridBossH;
                route[i][j].z = cameraY;
            }
        }
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    protected virtual void SetRouteBoss(float[][,] pattern) {
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
        
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[i][j, 0] * gridBossW;
                route[i][j].y = sh - pattern[i][j, 1] * gridBossH;
                route[i][j].z = cameraY;
            }
        }
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    protected virtual void SetRouteBoss(float[,,] pattern) {
        Camera mainCamera = Camera.main;
        float cameraY = mainCamera.transform.position.y;
        
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j].x = pattern[i, j, 0] * gridBossW;
                route[i][j].y = sh - pattern[i, j, 1] * gridBossH;
                route[i][j].z = cameraY;
            }
        }
        for (int i = 0; i < enemyGroupNum; i++) {
            for (int j = 0; j < route[i].Length; j++) {
                route[i][j] = mainCamera.ScreenToWorldPoint(route[i][j]);
                route[i][j].y = 0;
            }
        }
    }

    /// <summary>
    /// Update calls SetId on the returned value at once, so every formation that spawns must
    /// override this.
    /// </summary>
    protected virtual Enemy CreateEnemy(int groupId) {
        return null;
    }

    /// <summary>
    /// The Create helpers instantiate the prefab for enemyType, look up the Enemy component by name
    /// and hand it moveType and the route. They also record the object in the shared array. They
    /// differ only in the extra arguments passed on to Enemy.SetRoute: attackJudge (default 0),
    /// per-point speeds, a fixed 0, or judge plus false.
    /// </summary>
    protected virtual Enemy CreateEnemyLinear(int moveType, Vector3[] route, int attackJudge = 0) {
        GameObject eneObj = (GameObject)GameObject.Instantiate(enemyPrefab[enemyType]);

        Enemy myScript = (Enemy)eneObj.GetComponent("Enemy");
        myScript.SetRoute(moveType, route, attackJudge);

        refEnemyObject[allNum] = eneObj;

        return myScript;
    }

    protected virtual Enemy CreateEnemyLinearSpeed(int moveType, Vector3[] route, float[] speed) {
        GameObject eneObj = (GameObject)GameObject.Instantiate(enemyPrefab[enemyType]);

        Enemy myScript = (Enemy)eneObj.GetComponent("Enemy");
        myScript.SetRoute(moveType, route, speed);

        refEnemyObject[allNum] = eneObj;

        return myScript;
    }

    protected virtual Enemy CreateEnemyCircle(int moveType, Vector3[] route) {
        GameObject eneObj = (GameObject)GameObject.Instantiate(enemyPrefab[enemyType]);

        Enemy myScript = (Enemy)eneObj.GetComponent("Enemy");
        myScript.SetRoute(moveType, route, 0);

        refEnemyObject[allNum] = eneObj;

        return myScript;
    }

    protected virtual Enemy CreateEnemyLinearLoop(int moveType, Vector3[] route, int judge) {
        GameObject eneObj = (GameObject)GameObject.Instantiate(enemyPrefab[enemyType]);

        Enemy myScript = (Enemy)eneObj.GetComponent("Enemy");
        myScript.SetRoute(moveType, route, judge, false);

        refEnemyObject[allNum] = eneObj;

        return myScript;
    }

    protected virtual Enemy CreateEnemyBoss(int moveType, Vector3[] route) {
        GameObject eneObj = (GameObject)GameObject.Instantiate(enemyPrefab[enemyType]);

        Enemy myScript = (Enemy)eneObj.GetComponent("Enemy");
        myScript.SetRoute(moveType, route, 0);

        refEnemyObject[allNum] = eneObj;

        return myScript;
    }

    /// <summary>
    /// Unity's equality treats destroyed GameObjects as null, so this returns true only when every
    /// slot is null or destroyed. The whole shared array is scanned, so enemies stored by any
    /// formation keep it false.
    /// </summary>
    public bool IsDisappearEnemy() {
        int num = refEnemyObject.Length;
        for (int i = 0; i < num; i++) {
            if (refEnemyObject[i] != null) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts enemies not yet spawned, not enemies still alive.
    /// </summary>
    public int EnemyAllNum() {
        return allNum;
    }

}
