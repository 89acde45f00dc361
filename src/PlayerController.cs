/*
 * Moves a player formation of up to three ships, with the main ship leading and living options
 * trailing it, and can merge the formation into one of three robots and split it back. Awake
 * caches the child objects, picks movement limits from the controller type, wraps the ship order
 * into Ship slots and lays out the start positions. Update does nothing unless the scene is in
 * PLAY. It reconciles deaths first and then stops if a formation-change object exists. Otherwise
 * it reads touch or mouse input, clamps and moves the transform, drags options along the
 * movedRoute ring buffer and raises the main gun's attack flag. Slot order in ship carries the
 * roles: slot 0 owns the active gun and the others copy it, so every swap must be followed by
 * SetMainShip and SetOptionShip calls.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	// 定数値------------------------
	public enum STATE {
		SHIP,		// 船モード
		ROBO,		// ロボモード
		MAX,
	}
	
	public enum SEQUENCE {
		NORMAL,		// 通常
		FORMATION,	// フォーメーションチェンジ
		UNION,		// ユニオン
		MAX,
	}
	
	public enum CONTROLLER {
		NORMAL,		// mouse
		VERTUAL_00,	// ゲームパット
		VERTUAL_01,	// sampleBASIC
	}
	
	/// <summary>
	/// Indices 0–2 are ships and 3–5 robots; the code relies on robot index = ship index + 3
	/// (ChangeUnion) and on mainObject % 3 mapping a robot back to its ship's life (RoboDeath).
	/// </summary>
	public enum CHILD {
		MYSHIP_01,	// 蒼き召喚士
		MYSHIP_02,  // 紅蓮の狩人
		MYSHIP_03,  // 心震わす歌
		ROBO_01,  	// 拳で語らん物
		ROBO_02,  	// 闇をも飲み込む網
		ROBO_03,  	// 大地に根付きし楯
		MAX,
	}
	
	public enum BUTTON_MENU {
		PAUSE,
		UNION,
		FORMATION,
		BOM,
		CHARGE,
		MAX,
	}

	/// <summary>
	/// Used as the movement cap for controller type 0, and in DrawGUI as the pixel offset of the
	/// pad knob.
	/// </summary>
	protected const float MOVE_VELOCITY_LIMIT = 30;			// 動かすスピードの上限PC
	protected const float MOVE_RATIO = 1;					// 動かすスピードが距離とどれだけ関係づいているか1は完全に関わってる
	/// <summary>
	/// Controller types 1 and 2 both take these two values in Awake.
	/// </summary>
	protected const float MOVE_VIRTUAL_00_VELOCITY_LIMIT = 0.75f;		// 動かすスピードの上限iPad
	protected const float MOVE_VIRTUAL_00_RATIO = 0.3f;					// 動かすスピードが距離とどれだけ関係づいているか
	protected const float MOVE_VIRTUAL_01_VELOCITY_LIMIT = 0.75f;
	protected const float MOVE_VIRTUAL_01_RATIO = 0.3f;
	protected const int BOMB_MAX = 3;	
	protected const int SHIP_NUM_MAX = 3;
	protected const int OPTION_NUM_MAX = 2;	
	
	protected const float INVALID_TIME = 1.0f;				// 無敵時間
	
	// 定数Inspector --------------
	public GameObject fadePrefab;
	
	/// <summary>
	/// Must hold at least CHILD.MAX (6) objects in CHILD order, because Awake, Continue and
	/// StopAttack index every entry.
	/// </summary>
	public GameObject[] childObject;
	/// <summary>
	/// Indexed by mainObject and read only when the controller type is 1, so it needs an entry for
	/// every CHILD index that can become main.
	/// </summary>
	public float[] charaMoveVelocity;						// 機体別プレイヤー移動の速度(キーパッド)
	
	// 変数-------------------------

	protected float moveVelocityLimit;		// 動かすスピードの上限
	protected float moveRatio;				// 動かすスピードが距離とどれだけ関係づいているか

	protected float invalidTime;			// 無敵時間
	protected bool isInvalid;				// 無敵かどうか
	
	protected bool isAttack;				// 攻撃ボタンが押されているかどうか
	protected bool isCharge;				// ためるショットに切り替わっているか
	
	protected int state;					// 状態　ノーマルかロボ

	protected Vector3 move;					// 移動量（方向と値）
	protected CharacterController controller;	// ユニティー側のキャラクターコントローラ
	protected Transform refTransform;		// 自身のトランスフォーム
	protected float angleZ;					// Z軸に対しての回転量

	protected GameObject changeFormationObject;		// フォーメーションチェンジで作るオブジェクト
	protected int bombNum;						// ボムの残弾数
	protected bool isBombPlay;					// ボム起爆中ですか
	
	/// <summary>
	/// The shown code only writes it, setting 0 after a weapon switch and -1 after union,
	/// formation, pause and bomb.
	/// </summary>
	protected int inputState;				// 各入力ボタンの状態-1:スルー,0:押した瞬間,1:押しっぱなし
	protected int inputTapCount;			// 開始タップまでの時間

	protected float inputX;					// X軸の変化量
	protected float inputY;					// Y軸の変化量
	protected Vector2 inputTouchPoint;		// 反応点ワールド座標
	protected Vector2 inputVirtualPoint;	// 反応点スクリーン座標
	protected Texture[] inputTexture;		// パット画像
	protected int inputControllerType;		// 0:mouse,1:vertual!
	protected Camera mainCamera;			// シーン内にあるカメラ
	protected int fingerId;					// スマホの指番号
	
	
	protected GameObject changeFormationPrefab;	// 関連付けされたもの
	protected Ship[] ship;					// 船機体クラス
	protected int mainObject;				// 今メインのオブジェクトは何か
	protected PlayerGun[] childGunScripts;	// プレイヤー機体の銃の処理
	/// <summary>
	/// Ring buffer of optionScriptFrame * 2 + 1 slots; with the default 5 that is 11, so the second
	/// option, 10 slots behind the main, still fits.
	/// </summary>
	protected Vector3[] movedRoute;			// オプションが通ってきたルートの絶対座標(空になってる部分が存在するので注意！)
	protected int nextRoute;				// 次通るルートの番号
	/// <summary>
	/// The slot distance between consecutive ships on movedRoute, so raising it lengthens both the
	/// trail and the buffer Awake allocates.
	/// </summary>
	public int optionScriptFrame = 5;	// オプションがついてくるまでのフレーム数
	protected int optionNum;				// 何個のオプションがついているか
	
	// Graphic
	protected GameObject chargeObject;
	
	
	// オプションクラス--------------------------------
	protected class Ship {
		
		// いまこのクラスが管理してるのはどいつ？
		protected int childType;
		// アクセスしやすいようにするキャッシュ
		protected GameObject refGameObject;
		protected PlayerGun refGunScript;
		protected PlayerOption refOptionScript;
		protected PlayerLifeController refLifeScript;
		protected Transform refTransform;

		public Ship(){}
		
		/// <summary>
		/// Caches the object's components and reactivates it recursively, so calling Init on an
		/// object that was switched off brings it back.
		/// </summary>
		public void Init(int type,GameObject ob){
			
			childType = type;
			
			refGameObject = ob;
			refGunScript = (PlayerGun)ob.GetComponent("PlayerGun");
			refOptionScript = (PlayerOption)ob.GetComponent("PlayerOption");
			refLifeScript = (PlayerLifeController)ob.GetComponent("PlayerLifeController");
			refTransform = refGameObject.transform; 
			refGameObject.SetActiveRecursively(true);
		}
		
		// メインになる・・・攻撃スクリプトはこれに付与される
		public PlayerGun SetMainShip(){

			// The collider is enabled only for the main ship, so hits land on it alone; the
			// returned gun is what SetOptionShip binds the followers to.
			refGunScript.enabled = true;
			refOptionScript.enabled = false;
			refLifeScript.enabled = true;
			refGameObject.GetComponent<Collider>().enabled = true;
			refGunScript.InitWeapon(true);
			
			
			return refGunScript;
		}
		
		// サブオプションになる。。攻撃方針はmainと同じ
		public void SetOptionShip(PlayerGun gun){

			// The life controller is reinitialised before being disabled, so a ship demoted to
			// option starts fresh when it becomes main again.
			refLifeScript.PlayerLifeControllerInit();
			refGunScript.enabled = false;
			refLifeScript.enabled = false;
			refOptionScript.enabled = true;
			refOptionScript.SetScript(gun);
			refGameObject.GetComponent<Collider>().enabled = false;
			refGunScript.InitWeapon(false);	
		}
		
		public void SetPosition(ref Vector3 position){
			refTransform.position = position;
		}
		
		// 回転軸をセット
		public void SetRotation(float angleZ){
			refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward);
		}
		
		// 一回攻撃のウエポン切り替え
		public void ChangeWeapon(){
			
			refGunScript.ChangeWeapon();
		}
		
		// この機体番号は
		public int GetChildType(){
			return childType;
		}
		
		// 攻撃用のオブジェクト
		public PlayerGun GetGunScript(){
			return refGunScript;
		}
		
		// そのオブジェクトのアクティブ化
		public void SetAttackFlag(bool flag){
			refGunScript.SetAttackFlag(flag);
		}
		
		// 弾の消去
		public bool AbsorbAttack(){
			return refGunScript.AbsorbAttack();
		}
		
		// 攻撃の初期化・・・必殺用
		public void InitWeapon(){
			refGunScript.InitWeapon(false);
		}
		
		// ゲームオブジェクトの状態取得
		public bool GetActive(){
			return refGameObject.active;
		}
		
		//位置取得
		public Vector3 GetPosition(){
			return refGameObject.transform.position;
		}
		
		// トランスフォーム取得
		public Transform GetTransform(){
			return refGameObject.transform;
		}
	};
	
	private void Awake() {
		
		// Only loads the prefab; ChangeFormation instantiates it on each formation change.
		changeFormationPrefab = (GameObject)Resources.Load ("Prefab/PlayerChangeFormation");
		
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BOM, false);
		
		// コントローラーパットを検索
		inputTexture = new Texture[2];
		inputTexture[0] = (Texture)Resources.Load ("True/VPad/v_pad_00");
		inputTexture[1] = (Texture)Resources.Load ("True/VPad/v_pad_01");
		// Types 0, 1 and 2 set a limit and ratio; any other value leaves both at 0.
		inputControllerType = GameManager.GetControllerType();
		
		if(inputControllerType == 0){ // PC
			moveVelocityLimit = MOVE_VELOCITY_LIMIT;		// 動かすスピードの上限PC
			moveRatio = MOVE_RATIO;							// 動かすスピードが距離とどれだけ関係づいているか
		}
		else if(inputControllerType == 1){ // iPad
			moveVelocityLimit = MOVE_VIRTUAL_00_VELOCITY_LIMIT;		// 動かすスピードの上限iPad
			moveRatio = MOVE_VIRTUAL_00_RATIO;						// 動かすスピードが距離とどれだけ関係づいているか	
		}
		else if(inputControllerType == 2){ // iPhone
			moveVelocityLimit = MOVE_VIRTUAL_00_VELOCITY_LIMIT;		// 動かすスピードの上限iPad
			moveRatio = MOVE_VIRTUAL_00_RATIO;						// 動かすスピードが距離とどれだけ関係づいているか	
		}
		
		refTransform = transform;

		// The gun scripts are cached before every child is switched off; Ship.Init below
		// reactivates the three chosen ships.
		childGunScripts = new PlayerGun[(int)CHILD.MAX];
		for(int i = 0;i < (int)CHILD.MAX; i++){
			childGunScripts[i] = (PlayerGun)childObject[i].GetComponent( "PlayerGun");
			childObject[i].SetActiveRecursively(false);
		}
		
		ship = new Ship[SHIP_NUM_MAX];
		
		// 船三体+ロボ一体分なのでそ機体数分クラスを作る
		for(int i = 0; i < SHIP_NUM_MAX;i++){
			ship[i] = new Ship();
		}
		
		// その機体の飛んで行くまでを足してルートの格納場所を作る・・・ここだけ必要量以上確保したほうがバグらない
		int routeNum = 0;
		// With optionScriptFrame = 5 this gives 11 slots: two trailing gaps of 5 plus the main's
		// own slot.
		routeNum = optionScriptFrame * 2 + 1;
		movedRoute = new Vector3[routeNum];
		
		Vector3 pos = refTransform.position;
		
		// ずらしてオプションを付けるための初期化
		for(int i = 0;i < routeNum; i++){
			movedRoute[i] = pos;
		}

		// そのキャラクターたちがどんなセッティングになっているかを調べて追加していく
		int[] shipOrder = GameManager.GetShipOrder();
		state = (int)STATE.SHIP;
		
		// メインオブジェクトになるところをセット
		mainObject = shipOrder[0];
		ship[0].Init(mainObject,childObject[mainObject]);
		ship[0].SetMainShip();
		
		// 残りのオブジェクトをセット--ここではbomノードをつかない
		optionNum = 0; // 最低ノードは1個　
		// Every slot is initialised so GetShipOrder reports all three types, but only ships with
		// life above zero are counted in optionNum.
		for(int i = 1; i < SHIP_NUM_MAX; i++){
			
			int shipType = shipOrder[i];
			ship[i].Init(shipType, childObject[shipType]);
			
			if(GameManager.GetPlayerLife(shipType) > 0){
				ship[i].SetOptionShip(ship[0].GetGunScript());
				optionNum++;
			}
			else {
				// Init has just reactivated this object, so a dead ship has to be turned off again
				// here.
				childObject[shipType].SetActiveRecursively(false);
			}
		}
		bombNum = BOMB_MAX;
		
		// 座標を開始ポジションに持ってく
		StartPosition();
		mainCamera = Camera.main;
		// Hook for subclasses, called last so they see a fully set-up controller.
		EachAwake();
	}
	
	protected virtual void EachAwake(){}
	
	/// <summary>
	/// Order matters: RoboDeath runs even during a formation change, while ShipDeath and all input
	/// and movement are skipped until changeFormationObject is null.
	/// </summary>
	private void Update() {
		
		// 状態がPLay中じゃないとき
		if(GameManager.GetSceneState() != SceneState.PLAY){
			return;
		}
		
		// 三機全て死んでるか？
		if(state == (int)STATE.ROBO){
			RoboDeath();
		}
		
		// フォーメーション中・・・動かないように
		if(changeFormationObject != null){
			return;
		}
			
		// なんか指摘している機体がいるか？
		if(state == (int)STATE.SHIP){
			ShipDeath();
		}
				
		// 移動量初期化
		inputX = inputY = 0;
		 
		// 攻撃するかどうかを白旗
		isAttack = false;
		
		// スマホ操作情報を取る
		InputUpdate();
			
		// 動いていいのは生きてる時だけ・・・ちなみに生死の確認は関数内でやる
		if(GameManager.IsPlayerDeath() == false){	
			
			// 動かす
			ParallelMove();
			
			DirectChange();
		
			// オプションの移動制御
			OptionScriptMove();
			
			// 弾を飛ばす指示
			SendAttackMessage();
		}
	}
	
	// 撃つ指示を出す--親クラスを継承した時にメソッドの内容を変更しやすいように入れた関数
	protected virtual void SendAttackMessage(){
		
		// Sets the main gun's attack flag true on every playing frame while the main is active;
		// isAttack is not checked.
		if(childObject[mainObject].active == true){
			childGunScripts[mainObject].SetAttackFlag(true);
		}				
	}
	
	// オプションの動作・・・攻撃スクリプトを持っているメインのオブジェクトのほかのオブジェクトの移動
	protected void OptionScriptMove(){
		
		// 今メインオブジェクトが通った場所に自分の現在地をセット！
		movedRoute[nextRoute] = refTransform.position;
		// オプションの個数分だけめぐる
		int loop_num = 1 + optionNum;

		// ロボット状態ではないとき
		if(state == (int)STATE.SHIP){
			// Ship i reads the slot i * optionScriptFrame behind nextRoute, wrapping. Example with
			// 11 slots, frame 5 and nextRoute 3: slot 3 for the main, 3-5+11 = 9 for option 1 and
			// 3-10+11 = 4 for option 2.
			for(int i = 0; i < loop_num; i++){

				// nextRouteの始めの場所に通った場所が来るぜ
				
				// 保存されてる距離を増やしていく
				int route = nextRoute - i * optionScriptFrame;
				
				// 足して足りない量だけ追加してこれまでいったルートに設定
				if(route < 0){ route += movedRoute.Length; }
				// Slot 0 gets the controller's own position, so the main ship sits exactly on the
				// transform.
				ship[i].SetPosition(ref movedRoute[route]);
			}
		}
		
		// 動かなかったら無駄なので終了
		if((inputX == 0 && inputY == 0) || Time.timeScale == 0){ return; }

		// ius何かが入力されて動いているので次のルートに設定する
		nextRoute++;
		
		// その他のオプションたちはこのルートを通ってくるので、次の通る場所がルートの終端を超えていない限り、ルートの序盤にもう一回もどる
		if(nextRoute >= movedRoute.Length){
			nextRoute = 0;
		}
	}
	
	public float m_direction;
	void DirectChange()
	{
		// Converts the radians from the UI into degrees, since 57.29578 is 180/π.
		m_direction = ngui_interface.player_getDirection()*57.29578f;
		
	}
	
	// HP！に応じて機体が動く作用
	private void ParallelMove () {
		
		// 移動量をパット位置からセット
		move = new Vector3(inputX, 0, inputY);

		// 今動いてる座標を取る
		Vector3 moveCoord = refTransform.position;
		
		// スクリプトから機体が行っていい場所
		float zCoordLimit = 50;
		
		// 思った位置よりも動かしたい量が大きいとき
		if(inputControllerType == 1){
			
			// Example with charaMoveVelocity 1: an input of 0.05 becomes 0.5, under the 0.75 cap,
			// while 0.2 becomes 2.0 and is cut to 0.75 along the same direction.
			move = move * 10 * charaMoveVelocity[mainObject];
			
			if(move.magnitude > moveVelocityLimit){
				move.Normalize();
				move *= moveVelocityLimit;
			}
		}
		else if(inputControllerType == 2){ // PCよりもスマホは移動量が大きい気がする
			// Any nonzero input moves at the full limit (0.75) whatever its size; a zero vector
			// stays zero after Normalize.
			move.Normalize();
			move *= moveVelocityLimit;
		}
		else {
			// Controller type 0 applies the raw world-space drag delta with no cap.
			zCoordLimit = 50;			
		}
			
		// 座標に連パットで求めた移動量を足す
		moveCoord += move;

		
		// スクリーンからHP！マージンの制御

		float DX = -2.3f;
		float DZ =  0.0f;
		float DMaxX = 1.4f;
		float DMinX = -1.4f;
		// Robot form uses a different DX and a per-robot X range wider than the ship range of
		// ±1.4.
		if(state == (int)STATE.ROBO){
			DX = -2.0f;
			if(mainObject == (int)CHILD.ROBO_01)
			{
				DMaxX = 3.4f;
				DMinX = -3.4f;
			}
			else if(mainObject == (int)CHILD.ROBO_02)
			{
				DMaxX = 2.7f;
				DMinX = -2.7f;
			}
			else if(mainObject == (int)CHILD.ROBO_03)
			{
				DMaxX = 2.4f;
				DMinX = -2.4f;
			}			
		}
		// Hit.HitTapScreenOutAdjust may change moveCoord by reference before it is written to the
		// transform.
		Hit.HitTapScreenOutAdjust(ref moveCoord, DX, DZ,DMaxX, DMinX);
		// 自身の座標から求まったものを使う
		refTransform.position = moveCoord;

		
		//// 機体の回転軸を再度求める・・・前２のほうが大きい値になっている
		float rotationZ = 1.0f;
		if(state == (int)STATE.SHIP){rotationZ = 2.0f; }
		// Tilt target in degrees. In ship mode an X step of 0.75 gives -0.75 * 50 * 2 = -75, and
		// the next line eases angleZ 10% of the way, so from 0 the first frame gives -7.5.
		float temp = -1 * move.x * (zCoordLimit * rotationZ);

		// 少しずつ移動
		angleZ += (temp - angleZ) / 10.0f;
		// Snaps tiny residual tilt to exactly 0 so the easing settles instead of approaching zero
		// forever.
		if(angleZ > -0.1f && angleZ < 0.1f){
			angleZ = 0;
		}
		
		// 回せ
		refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward );
		refTransform.rotation = Quaternion.AngleAxis(m_direction, Vector3.up );

		
	 }
	
	// 入力inputXとinputYを求める--virtual環境を作る用に関数化
	protected virtual void InputUpdate(){
		
		// Reads only touch 0. On a new finger id or a Began phase the anchor is stored both as a
		// screen point (inputVirtualPoint) and as a world XZ point (inputTouchPoint).
		if( MyInput.GetTouch(1)  ) {
			
			// タッチを得る
			Touch temp = MyInput.GetTouchData(0).touch;
			
			// （はじめての入力) 
			if( fingerId != temp.fingerId || temp.phase == TouchPhase.Began ) {

				//画面基準の反応点
				inputVirtualPoint = inputTouchPoint = MyInput.GetTouchPos(0);
				
				// 画面基準からワールド基準に変換してから反応点連結
				Vector3 temp3 = new Vector3( inputTouchPoint.x, inputTouchPoint.y, mainCamera.transform.position.y );
				// The camera height is the depth, so the screen point maps onto the play plane;
				// world X and Z become the stored x and y.
				temp3 = mainCamera.ScreenToWorldPoint(temp3);
				inputTouchPoint.x = temp3.x;
				inputTouchPoint.y = temp3.z;

				// fingerIdセット
				fingerId = temp.fingerId;
			}
			
			// タッチして離したらだめ、タップしたらだめ
			if(temp.phase != TouchPhase.Began && temp.phase != TouchPhase.Ended ) {
				
				// 現状の反応点を定着
				Vector2				MyTouchXY = MyInput.GetTouchPos(0);
				
				// PC版の移動したとき距離求めて足すだけ
				if(inputControllerType == (int)CONTROLLER.NORMAL){
					
					// Mouse mode gives per-frame relative movement: the delta is measured from
					// last frame's point and the anchor then moves, so the ship follows the drag
					// one to one.
					Vector3 temp3 = new Vector3( MyTouchXY.x, MyTouchXY.y, mainCamera.transform.position.y );
					temp3 = mainCamera.ScreenToWorldPoint(temp3);
					MyTouchXY.x = temp3.x;
					MyTouchXY.y = temp3.z;
					inputX = MyTouchXY.x - inputTouchPoint.x;
					inputY = MyTouchXY.y - inputTouchPoint.y;
					inputTouchPoint = MyTouchXY;				

				}
				// iPad用の動いた場合に求めている場所は、入力された場所からパット基準が離れたものなので、
				else {
					// Pad mode measures from the fixed first-touch screen point, so a finger held
					// away from it keeps producing movement like a stick.
					inputX = MyTouchXY.x - inputVirtualPoint.x;
					inputY = MyTouchXY.y - inputVirtualPoint.y;
				}
				
				// 青い画像を消すのを防ぐために白旗
				isAttack = true;
			}
		}
	}

	// こっちも親クラスでまとめて、子ではまとめて呼び出すから何か変化が必要なときはここををクラスにいれぱいい
	public void ChangeWeapon(){
		
		// trueだったらfalseに
		isCharge = !isCharge;
		
		// 弾を発射できるくらいに生きていたら武器を切り替える
		if(childObject[mainObject].active == true){
			// The toggle and sound happen even when the main is inactive; only the message to the
			// gun needs a live main.
			childObject[mainObject].SendMessage("ChangeWeapon");
		}
		MySound.Play(MySound.SOUND_LIST.SE_CHANGE, MySound.SOUND_MENU.ONCE);
		
		// 状態初期化
		inputState = 0;
	}
		
	//　子オブジェクトが途中で親に切り替わる演出・・・buttonCControllerと管理をうまく分けてない
	protected virtual void ChangeFormation(){

		
		// Formation changes need ship form and at least one living option.
		inputState = -1;
		// ロボが生きてるのに合体
		if(state == (int)STATE.ROBO){ return; }
		
		// 船ソロならボツ
		if(optionNum == 0){ return; }

		// 合体アニメーションをセット
		GameObject temp_object = Instantiate(changeFormationPrefab) as GameObject;
		PlayerChangeFormation temp_script = (PlayerChangeFormation)temp_object.GetComponent("PlayerChangeFormation");
		
		// オブジェクトリストを取る
		int[] nowList = GetShipOrder();
		// The order and positions from before the swap are captured first for the animation
		// object, which receives them in Set below.
		Vector3[] beforePosition = new Vector3[SHIP_NUM_MAX];
		
		// アニメーションで何処から始まればいいか位置をセット
		for(int i = 0; i < SHIP_NUM_MAX;i++){
			beforePosition[i] = ship[i].GetPosition();
		}
		
		// 役割を入れ替える(オブジェクトにセットしてる役割は変わらない)
		for(int i = 0; i < optionNum; i++){
			// Rotates the living slots left by one. With optionNum 2, [A,B,C] becomes [B,A,C] and
			// then [B,C,A], so the old main goes to the back; with 1, [A,B,C] becomes [B,A,C].
			Ship temp = ship[i];
			ship[i] = ship[i + 1];
			ship[i + 1] = temp;
		}
		
		// メインを入れ替えて
		PlayerGun scriptGun = ship[0].SetMainShip();
		for(int i = 0; i < optionNum; i++){
			// Rebinds the followers to the new main's gun before OptionScriptMove places them on
			// the route in their new order.
			ship[i + 1].SetOptionShip(scriptGun);
		}
		
		// ついてくる順番が変わったから移動させてあげる
		OptionScriptMove(); 
		
		// メイン機体情報を知らせる
		mainObject = ship[0].GetChildType();
	
		// drawの状態初期化
		isCharge = false;
		
		// ノーマル状態にしてあげる
		state = (int)STATE.SHIP;
		
		MySound.Play(MySound.SOUND_LIST.SE_UNION, MySound.SOUND_MENU.CREATE_ONCE);
		
		temp_script.Set(gameObject, nowList, beforePosition);
		// Stored last; while it is non-null, Update and InputButtonUpdate treat the controller as
		// busy.
		changeFormationObject = temp_object;		
	}
		
	// ロボになる過程
	public virtual void ChangeUnion(){
		
		// Ship to robot needs exactly two options, so all three ships must be alive.
		inputState = -1;
		if(state == (int)STATE.SHIP){
			
			// オプションが二個以上ついてないなら合体できなく出す
			if(optionNum != 2){ return; }
			
			// 切り替わる瞬間に弾撃ってるとき
			if(isCharge == true){ 
				ChangeWeapon();
			}
			
			ship[0].InitWeapon();
			int typenum = ship[0].GetChildType();
			// Ship index + 3 selects the matching robot, for example MYSHIP_02 (1) becomes ROBO_02
			// (4).
			mainObject = typenum + 3;
			childObject[mainObject].SetActiveRecursively(true);
			childObject[mainObject].SendMessage("PlayerLifeControllerInit"); 			
			// All three ship objects are hidden while the robot stands in for them.
			childObject[0].SetActiveRecursively(false);
			childObject[1].SetActiveRecursively(false);
			childObject[2].SetActiveRecursively(false);
			state = (int)STATE.ROBO;
			
			RequestChangeEffect();
			MySound.Play(MySound.SOUND_LIST.SE_UNION, MySound.SOUND_MENU.CREATE_ONCE);
		}
		else {
			// 引数で渡した場合変更元と変更先が同じになるからコピーを取る
			if(isCharge == true){ 
				ChangeWeapon();
			}
			
			// All three ships come back whatever their life; ShipDeath on the next Update switches
			// off any with zero life.
			childObject[0].SetActiveRecursively(true);
			childObject[1].SetActiveRecursively(true);
			childObject[2].SetActiveRecursively(true);			
			childObject[mainObject].SetActiveRecursively(false);
			// Back to the ship index, for example 5 becomes 2; OptionScriptMove then puts the
			// options back on the route.
			mainObject -= 3;
			childObject[mainObject].SendMessage("PlayerLifeControllerInit"); 
			state = (int)STATE.SHIP;
			OptionScriptMove();
	
			RequestChangeEffect();
			MySound.Play(MySound.SOUND_LIST.SE_UNION, MySound.SOUND_MENU.CREATE_ONCE);
		}
	}
	
	// ロボになった時の攻撃 -- 消すか、保護攻撃とする
	public bool AbsorbAttack(){
		
		// Looks up the gun on the current main child at each call, so it follows ship and robot
		// changes.
		return ((PlayerGun)childObject[mainObject].GetComponent("PlayerGun")).AbsorbAttack();	
	}
	
	// 今の状態取得
	public int GetState(){
		return state;
	}
	
	// ロボ状態ならしかチャージ状態か調べる
	public bool IsCharge(string typeName){
		// typeName must parse as an integer or int.Parse throws; the result is true only while
		// charging and that index is the main.
		if(isCharge == true && mainObject == int.Parse(typeName)){
			return true;
		}
		
		return false;
	}
	
	// 新規機体の追加
	public void EarnItem(Item.ITEM_TYPE item){
		// Only the three option items map to ship indices 0–2; any other item is logged as an
		// error and ignored.
		switch(item){
		case Item.ITEM_TYPE.OPTION00:
			EarnOption(0);
			break;
		case Item.ITEM_TYPE.OPTION01:
			EarnOption(1);
			break;
		case Item.ITEM_TYPE.OPTION02:
			EarnOption(2);
			break;
		default:
			Debug.LogError("Item番号: " + (int)item + "使えません" );
			break;
		}
	}
	
	// アイテム効果のオプションつけることに特化
	protected void EarnOption(int option){
		
		// ロボ状態ならダメ
		if(state == (int)STATE.ROBO){
			return;
		}
		
		// すでについてたらダメ
		if(childObject[option].active == true){
			// An active child is already flying as main or option, so a duplicate pickup does
			// nothing.
			return;
		}
		
		// 自機だったらダメ
		for(int i = 1; i < SHIP_NUM_MAX;i++){
			// Finds the slot that holds this ship type, reinitialises it (which reactivates it)
			// and binds it to the main gun.
			if(ship[i].GetChildType() == option){
				ship[i].Init(option,childObject[option]);
				ship[i].SetOptionShip(ship[0].GetGunScript());
				
				// 二個同時に落ちた時にどっちに入れればいいか
				if(i == 2 && ship[1].GetActive() == false){
					// Keeps living ships packed at the front: if slot 1 is still down, the revived
					// ship in slot 2 moves forward so OptionScriptMove's first optionNum slots are
					// the live ones.
					Ship temp = ship[1];
					ship[1] = ship[2];
					ship[2] = temp;
				}
			}
		}
		
		// Counted after the loop; the active check above is the only guard against counting a ship
		// twice.
		optionNum++;
		
		// HPの状態の調整
		if(GameManager.GetPlayerLife(option) <= 0){
			// A ship revived with no life left gets 5 added.
			GameManager.AddPlayerLife(option,5);
		}
		
		// ついてくる状態にセット
		OptionScriptMove();		
	}
	
	// コンティニュー操作
	public virtual void Continue(){
		
		// Restores the main with 5 life and reactivates it; options are left as they were.
		GameManager.AddPlayerLife(ship[0].GetChildType(), 5);
		childObject[mainObject].SetActiveRecursively(true);
		
		// パットをセットしなおし
		if(MyInput.GetTouch(1) == true){
			
			inputTouchPoint =  MyInput.GetTouchPos(0);
			
			// Re-anchors a finger that is already down so the next drag delta starts from here
			// instead of jumping.
			Vector3 temp = new Vector3( inputTouchPoint.x, inputTouchPoint.y, mainCamera.transform.position.y );
				temp = mainCamera.ScreenToWorldPoint(temp);
			inputTouchPoint.x = temp.x;
			inputTouchPoint.y = temp.z;
			
			Touch touch = MyInput.GetTouchData(0).touch;
			fingerId = touch.fingerId;
		}
		
		for(int i = 0; i < (int)CHILD.MAX; i++){
			
			// タイプ別に取得先を変更
			if(i < 3){
				// Ship objects carry their renderer on the root and robots on their first child,
				// so each is looked up where it lives.
				childObject[i].GetComponent<Renderer>().enabled = true;
			}
			else{
				childObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	// 攻撃スクリプトの参照
	public PlayerGun GetGunScript(){
		
		return ship[0].GetGunScript();
	}
	
	// 機体落ちた時の処理
	public void ShipDeath (){
		
		// 有効な機体情報
		int loopMax = 3;
		// Starts at -1 so the count comes out as living ships minus one, the number of options: 3
		// alive gives 2, only one alive gives 0, none gives -1.
		optionNum = -1; // -1 にしたのは最低でも自機は残すので分かりやすく持ってる数から-1した数を取る
		for(int i = 0; i < loopMax; i++){
			
			int	  childType = ship[i].GetChildType();
			
			// ライフが落ちてるやつらは非表示にして機体情報を減らす
			if(GameManager.GetPlayerLife(childType) == 0){
				// Deactivation also makes GetActive false, which the reordering below uses to find
				// dead slots.
				childObject[childType].SetActiveRecursively(false);
				
				// メインが落ちた時はそいつの攻撃を消す
				if(i == 0){
					ship[0].InitWeapon();
				}
			}
			else {
				optionNum++;
			}
		}
		// -1のときは全員落ちてるぞという意味
		if(optionNum == -1){ return; }
			
		// 生き残っているやつらだけまとめる
		int extractionCount = 0;
		
		// Two bubble passes over the pairs (0,1) and (1,2) push inactive slots toward the end; two
		// passes are enough for three slots.
		loopMax-= 1;
		for(int j = 0; j < loopMax;j++){
			// If the main was dead, the swap brings the next ship into slot 0 and the following
			// check promotes it.
			for(int i = 0; i < loopMax;i++){
				
				// 非表示じゃなければ
				if(ship[i].GetActive() == false){
					
					// 入替え
					Ship temp = ship[i];
					ship[i] = ship[i+1];
					ship[i+1] = temp;
					
					// メインが変わった場合では、オプションになるのを親が死んだ！と脳内変換する
					if(i == 0 && ship[0].GetActive() == true){
						
						// 機体はメイン、オプションのそれぞれの種類を変数って分かりやすくする追加処理
						PlayerGun scriptGun = ship[0].SetMainShip();
						for(int k = 0; k < loopMax;k++){
							ship[k+1].SetOptionShip(scriptGun);
						}
						
						// 親目掛けて行くためのルートの継ぎ方をあわせる--イベントに来て変わった装置
						nextRoute -= optionScriptFrame;
						// Steps the route head back one spacing, wrapping, so the transform jumps
						// to the slot the promoted ship was following. Example with 11 slots and
						// frame 5: 3 becomes -2 and then 9.
						if(nextRoute < 0){ nextRoute += movedRoute.Length; }
						
						// Moves the controller onto the new main's spot so the formation does not
						// snap forward.
						refTransform.position = movedRoute[nextRoute];
					}
				}
			}
		}
		
		// 置き換えのあったメイン番号取得
		mainObject = ship[0].GetChildType();
	}
	
	// メイン機体取得
	public int GetMainType(){
		return mainObject;
	}
	
	// 三機体のあるなしの情報を取ってくる
	public int[] GetShipOrder(){
		
		int[] order = new int[SHIP_NUM_MAX];
		
		for(int i = 0; i < SHIP_NUM_MAX;i++){
			// Lists the types in slot order, dead ships included, so index 0 is the current main.
			order[i] = ship[i].GetChildType();
		}
		
		return order;
	}
	
	// ロボ死んだら・・・ユニオンからの呪いが解けて生身の姿に
	protected void RoboDeath(){
		
			// メインで三体のチェックしてるから
			if(GameManager.GetPlayerLife(mainObject % 3) == 0){
				ChangeUnion();
				// After ChangeUnion mainObject is the ship index again, so this hides the ship
				// whose life reached 0.
				childObject[mainObject].SetActiveRecursively(false);
			}
		
	}
	
	protected void RequestChangeEffect(){
		
		// ユニオンしてフェードインアウト
		GameObject fadePrefabObject = Instantiate(fadePrefab) as GameObject;
		FadePrefab fadePrefabScript = (FadePrefab)fadePrefabObject.GetComponent("FadePrefab");
		// White full-screen fade used as the flash for both directions of ChangeUnion.
		fadePrefabScript.SetFadeColor(1,1,1);
		fadePrefabScript.FadeRequest(EnumFade.FADE_IN, 0.1f);
	}
	
	public int GetChargePercent(){
		
		return childGunScripts[mainObject].GetChargePercent();
	}
	
	public virtual void DrawGUI() {
		
		// 生きてるときだけ
		if(!enabled){ return; }
		
		// Robot form shows the bomb count and hides the F button; ship form does the reverse and
		// shows 0 bombs.
		if(state == (int)STATE.ROBO){
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BOM, true);
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BUTTON_F, false);
			ngui_interface.update_bom_num(bombNum);
		}
		else {
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BOM, false);
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_BUTTON_F, true);
			ngui_interface.update_bom_num(0);
		}
		
		// The current main's gun draws its own GUI, whether that main is a ship or a robot.
		childGunScripts[mainObject].DrawGUI();
		
		// PCorパットか
		if(inputControllerType == (int)CONTROLLER.NORMAL){
			return;
		}
		
		// isAttack is set by InputUpdate only while a touch is held in a non-Began, non-Ended
		// phase, so the pad is drawn just then.
		if(isAttack == true){
			
			// パッド位置にマウスのポインタ起き表示
			float drawWidth = inputTexture[0].width;
			float drawHeight = inputTexture[0].height;
			float drawX = inputVirtualPoint.x - drawWidth * 0.5f;
			// Screen.height - y flips the bottom-up touch coordinate into top-down GUI space and
			// centres the texture on the anchor.
			float drawY = Screen.height - inputVirtualPoint.y - drawHeight * 0.5f;
			Draw.DrawTexture(drawX, drawY, drawWidth, drawHeight, inputTexture[0]);

			// 動かした方向にパット位置から動かす
			drawWidth = inputTexture[1].width;
			drawHeight = inputTexture[1].height;
			drawX = inputVirtualPoint.x - drawWidth * 0.5f;
			drawY = Screen.height - inputVirtualPoint.y - drawHeight * 0.5f;
			Vector3 temp = move.normalized;
			float moveValue = MOVE_VELOCITY_LIMIT;
			drawX += temp.x * moveValue;
			// The knob moves MOVE_VELOCITY_LIMIT (30) pixels toward the move direction; Z is
			// subtracted because GUI Y grows downward.
			drawY -= temp.z * moveValue;
			Draw.DrawTexture(drawX, drawY, drawWidth, drawHeight, inputTexture[1]);
		}
	}
	
	public virtual int InputButtonUpdate(bool pause){
		
		// Returns 0 (PAUSE) in every path except a pressed pause button, which returns 1.
		if(pause){
			return (int)BUTTON_MENU.PAUSE;
		}
		
		// 生きてるとき
		if(!enabled){ return (int)BUTTON_MENU.PAUSE; }
		
		// フォーメーション中・・・押しても何も起こらない
		if(changeFormationObject != null){
			return (int)BUTTON_MENU.PAUSE;
		}
		
		int num = -1;
		ngui_interface.press_button_RayCheck();
		
		//　船状態なら
		if(state == (int)STATE.SHIP){
			// The first pressed button wins in the order listed; F (formation) exists only in ship
			// form and B (bomb) only in robot form.
			if(ngui_interface.press_button_p()){ num = (int)BUTTON_MENU.PAUSE; }
			else if(ngui_interface.press_button_c()){ num = (int)BUTTON_MENU.UNION; }
			else if(ngui_interface.press_button_f()){ num = (int)BUTTON_MENU.FORMATION; }
			else if(ngui_interface.press_button_charge()){ num = (int)BUTTON_MENU.CHARGE; }
		}
		// ロボ状態
		else {
			if(ngui_interface.press_button_p()){ num = (int)BUTTON_MENU.PAUSE;}
			else if(ngui_interface.press_button_c()){ num = (int)BUTTON_MENU.UNION; }
			else if(ngui_interface.press_button_b()){ num = (int)BUTTON_MENU.BOM; }
			else if(ngui_interface.press_button_charge()){ num = (int)BUTTON_MENU.CHARGE; }
		}
	
		if(num != -1){

			MySound.Play(MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);
			
			switch(num){
			case (int)BUTTON_MENU.PAUSE:
				inputState = -1;
				return 1;
			case (int)BUTTON_MENU.UNION:
				ChangeUnion();
				break;
			case (int)BUTTON_MENU.FORMATION:
				ChangeFormation();
				break;
			case (int)BUTTON_MENU.BOM:
				AttackBomb();
				break;
			case (int)BUTTON_MENU.CHARGE:
				ChangeWeapon();
				break;
			default:
				break;
			}
		}
		
		return (int)BUTTON_MENU.PAUSE;
	}
	
	protected virtual void AttackBomb(){
		
		// ボムがなければ出ない
		if(bombNum <= 0){ return; }
		
		// A bomb is spent only when the gun reports that it fired.
		if(childGunScripts[mainObject].AttackBomb()){
			
			inputState = -1;
			bombNum--; // ボムの数を減らす
		}
	}
	
	// スクロール中のボス登場演出
	public void BossAppearMove(Vector3 target, float frame){
		
		// 生きてなければ出ちゃう
		for(int i = 0; i < (int)CHILD.MAX; i++){
			
			// タイプ別に取得先を変更
			if(i < 3){
				childObject[i].GetComponent<Renderer>().enabled = true;
			}
			else{
				childObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			}
		}

		// 大事な初期化
		float temp = 0;
		
		// 少しずつ移動--機体の向きを戻し
		angleZ += (temp - angleZ) / 10.0f;
		// Same easing toward zero tilt as ParallelMove, 10% per call.
		if(angleZ > -0.1f && angleZ < 0.1f){
			angleZ = 0;
		}
		
		// 回せ
		refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward);
		
		if(state == (int)STATE.ROBO){

			Vector3 distance = target - refTransform.position;
			// Moves 1/frame of the remaining distance each call, for example 20 units with frame
			// 10 gives a 2-unit step; a frame of 1 lands exactly.
			Vector3 after = refTransform.position + distance / frame;
			refTransform.position = after;
		
			// 今メインオブジェクトが通った場所に自分の現在地をセット！
			movedRoute[nextRoute] = refTransform.position;

			// ius何かが入力されて動いているので次のルートに設定する
			nextRoute++;
			
			// その他のオプションたちはこのルートを通ってくるので、次の通る場所がルートの終端を超えていない限り、ルートの序盤にもう一回もどる
			if(nextRoute >= movedRoute.Length){
				nextRoute = 0;
			}
		}
		// 船モード
		else if(state == (int)STATE.SHIP){
			
			// 一機あたりの横のマージン
			float marginX = 3.0f;
			
			// 出現後の最終地点
			Vector3[] targetPos = {target, new Vector3(target.x - marginX, target.y, target.z), new Vector3(target.x + marginX, target.y, target.z	)};
			
			// 本体を回す
			{
				// The controller eases toward the centre target, and the loop below eases each
				// slot toward centre, left (x - 3) and right (x + 3).
				Vector3 distance = target - refTransform.position;
				Vector3 after = refTransform.position + distance / frame;
				refTransform.position = after;
			}
			
			// オプションを回す
			for(int i = 0; i < SHIP_NUM_MAX; i++){
				
				// Slot 0 is eased a second time here, from its own position toward the same centre
				// target.
				Vector3 distance = targetPos[i] - ship[i].GetPosition();
				Vector3 after = ship[i].GetPosition() + distance / frame;
				ship[i].SetPosition(ref after); 
			}

			// オブジェクト達に低い座標値でくる
			int routeEnd = movedRoute.Length - 1;
			nextRoute = routeEnd;
			// Rebuilds the whole trail so options follow the new layout. With 11 slots: slot 10 is
			// the main, slots 9..5 step to the left target, so slot 5 equals it, and slots 4..0
			// step to the right target, so slot 0 equals it.
			movedRoute[routeEnd] = refTransform.position;
			
			// オプションの個数分だけめぐる
			Vector3 distanceOption = (targetPos[0] - targetPos[1]) / (routeEnd / 2);
			
			// ロボット状態ではないとき
			for(int i = 1; i < routeEnd / 2 + 1; i++){
				
				// 最終地点に至るまでのルートの確保 +1は線上だからその排除-本体の上のルート
				movedRoute[routeEnd - i] = targetPos[0] - distanceOption * i;
			}
			
			// オプションの個数分だけめぐる
			distanceOption = (targetPos[1] - targetPos[2]) / (routeEnd / 2);
			
			// ロボット状態ではないとき
			for(int i = routeEnd / 2 + 1; i < routeEnd + 1; i++){
				
				// 本体の下のルート
				movedRoute[routeEnd - i] = targetPos[1] - distanceOption * (i - (routeEnd / 2));
			}
			
		}
	}
	
	// ボスが死んでいる時の演出
	public bool BossDeathMove(Vector3 target, float frame, int sequence){
		
		// Takes 2 off frame and floors it at 1, so the division below never uses zero or a
		// negative value.
		frame-= 2;
		
		if(frame <= 0){
			frame = 1;
		}
		
		// 生きてなければ出ちゃう
		for(int i = 0; i < (int)CHILD.MAX; i++){
			
			// タイプ別に取得先を変更
			if(i < 3){
				childObject[i].GetComponent<Renderer>().enabled = true;
			}
			else{
				childObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			}
		}
		
		// Sequence 0 forces ship form, stops firing and unparents the three ship objects, then
		// reports completion with true.
		if(sequence == 0){
			
			if(state == (int)STATE.ROBO){
				ChangeUnion();
			}
			
			if(childObject[mainObject].active == true){
				childObject[mainObject].SendMessage("SetAttackFlag", false);
			}
				
			// 子オブジェクトを親から外れさせる
			for(int i = 0; i < (int)SHIP_NUM_MAX; i++){
				
				// Detached ships stop inheriting the controller's movement until sequence 2
				// parents them back.
				childObject[i].transform.parent = null;			
			}
			
			return true;
		}
		else if(sequence == 1){
			
			// ロボットでは場合は強制的に剥がすからこの処理いらない
			if(state == (int)STATE.SHIP){
				
				// 一機あたりの横の記事
				float marginX = 3.75f;
				
				// 出現後の最終地点
				Vector3[] targetPos = {target, new Vector3(target.x - marginX, target.y, target.z), new Vector3(target.x + marginX, target.y, target.z	)};
				
				// 本体を回す
				{
					// Same easing and trail rebuild as BossAppearMove, with a wider 3.75 spacing.
					Vector3 distance = target - refTransform.position;
					Vector3 after = refTransform.position + distance / frame;
					refTransform.position = after;
				}
				
				// オプションを回す
				for(int i = 0; i < SHIP_NUM_MAX; i++){
					
					Vector3 distance = targetPos[i] - ship[i].GetPosition();
					Vector3 after = ship[i].GetPosition() + distance / frame;
					ship[i].SetPosition(ref after); 
				}

				////////// オプションを従わせる
				// 左オプション
				int routeEnd = movedRoute.Length - 1;
				nextRoute = routeEnd;
				movedRoute[routeEnd] = refTransform.position;
				
				// オプションの個数分だけめぐる
				Vector3 distanceOption = (targetPos[0] - targetPos[1]) / (routeEnd / 2);
				
				// ロボット状態ではないとき
				for(int i = 1; i < routeEnd / 2 + 1; i++){

					// 最終地点に至るまでのルートの確保 +1は線上だからその排除
					movedRoute[routeEnd - i] = targetPos[0] - distanceOption * i;
				}
				
				// オプションの個数分だけめぐる
				distanceOption = (targetPos[1] - targetPos[2]) / (routeEnd / 2);
				
				// ロボット状態ではないとき
				for(int i = routeEnd / 2 + 1; i < routeEnd + 1; i++){

					movedRoute[routeEnd - i] = targetPos[1] - distanceOption * (i - (routeEnd / 2));
				}
				
				// 自機がボスのよこを通ったらダメージ・・・ロボットになったらダメージなし
				float collideSize = 1;
				// True when the target's XZ point lies in a 1×1 square centred on the controller.
				return Hit.HitPointRect(new Vector2(target.x, target.z),
										new Rect(refTransform.position.x - collideSize / 2, refTransform.position.z - collideSize / 2, collideSize, collideSize));
			}
			
		}
		else if(sequence == 2){
			
			for(int i = 0; i < (int)SHIP_NUM_MAX; i++){
				
				// Parents the three slots back under the controller in their current slot order.
				ship[i].GetTransform().transform.parent = refTransform;
			}
		}
		// ロボ爆死しきるまで完全に消しとく用
		else if(sequence == 3){
			
			for(int i = 0; i < (int)SHIP_NUM_MAX; i++){
				
				// Hides only the first child of each ship object, leaving the root object active.
				childObject[i].transform.GetChild(0).gameObject.SetActiveRecursively(false);
			}
		}
	
		// Robot form in sequence 1 and all of sequences 2 and 3 end here.
		return false;
	}

	// もう攻撃やめーーー
	public void StopAttack(){
		
		// Deaths are reconciled first so mainObject names a valid main before its gun flag is
		// cleared.
		isAttack = false;
		
		if(state == (int)STATE.ROBO){
			RoboDeath();
		}
		
		if(state == (int)STATE.SHIP){
			ShipDeath();
		}
		
		for(int i = 0; i < (int)CHILD.MAX; i++){
			
			// タイプ別に取得先を変更
			if(i < 3){
				childObject[i].GetComponent<Renderer>().enabled = true;
			}
			else{
				childObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			}
		}
		
		childGunScripts[mainObject].SetAttackFlag(false);
		
		// 入力もできなくして、攻撃できないように
		enabled = false;
		// The child search includes this object's own components, so every script on and under the
		// controller is switched off, and with enabled false, DrawGUI and InputButtonUpdate return
		// early.
		MonoBehaviour[] script = refTransform.GetComponentsInChildren<MonoBehaviour>();
		for(int i = 0, n = script.Length; i < n; i++){
			script[i].enabled = false;
		}
	}
	
	// 攻撃動作を止めますよ・・・主にボスが操作
	public void InitParamAttack(){
		
		childGunScripts[mainObject].InitParamWeapon();
	}
	
	public Vector3 GetPosition(){
		
		return refTransform.position;
	}
	
	// レベルの最初の移動パラメータを決める
	public void StartPosition(){
		
		// Main at (0,0,6), first option at (-2,-1,2.5), second at (2,1,2.5); the route is built so
		// the spacing of optionScriptFrame lands each ship on its spot.
		Vector3 start = new Vector3(0, 0, 6);
		Vector3[] shipPosition = {start, new Vector3(-2, -1, 2.5f), new Vector3(2, 1, 2.5f)};
		
		refTransform.position = shipPosition[0];
		
		int routeEnd = movedRoute.Length - 1;
	
		Vector3 distance = Vector3.zero;
		
		
		nextRoute = routeEnd;
		movedRoute[routeEnd] = shipPosition[0];
		// Example with 11 slots: routeEnd 10, step (start - first option)/5, so slots 9..5 run
		// from the main's spot down to exactly the first option's spot.
		distance = (shipPosition[0] - shipPosition[1]) / (routeEnd / 2);
		
		for(int i = 1; i < routeEnd / 2 + 1; i++){
			
			// 最終地点に至るまでのルートの確保 +1は線上だからその排除
			movedRoute[routeEnd - i] = shipPosition[0] - distance * i;
		}
		
		distance = (shipPosition[1] - shipPosition[2]) / (routeEnd / 2);
		
		// Slots 4..0 continue from the first option's spot to the second's, so slot 0 is
		// (2,1,2.5).
		for(int i = routeEnd / 2 + 1; i < routeEnd + 1; i++){
			
			movedRoute[routeEnd - i] = shipPosition[1] - distance * (i - (routeEnd / 2));
		}
		
		// オプションの動作
		int loopNum = 1 + optionNum;
		// Places only the main plus optionNum living options; dead slots keep their positions.
		for(int i = 0; i < loopNum; i++){
			
			// 保存されてる距離を増やしていく
			int route = nextRoute - i * optionScriptFrame;
			
			// 足して足りない量だけ追加してこれまでいったルートに設定
			if(route < 0){ route += movedRoute.Length; }
			ship[i].SetPosition(ref movedRoute[route]);
		}
	}
	
	public bool isChangeEffect(){
		
		// True while the formation-change animation object exists, the same condition that blocks
		// Update and the buttons.
		if(changeFormationObject != null){
			return true;
		}
		
		return false;
	}
	
	// 回転補正
	public void ResetRoll(){
	
		float temp = 0;
		// Eases the tilt back to zero at 1/60 per call, slower than the 1/10 used during play.
		angleZ += (temp - angleZ) / 60.0f;
		if(angleZ > -0.1f && angleZ < 0.1f){
			angleZ = 0;
		}
		
		// 回せ
		refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward );
		
		int loopNum = 1 + optionNum;
		
		// ロボット状態ではないとき
		if(state == (int)STATE.SHIP){
			// Resets the ships to their route slots without advancing nextRoute, so the trail
			// stays put while the tilt settles.
			for(int i = 0; i < loopNum; i++){
				
				int route = nextRoute - i * optionScriptFrame;
				
				// 足して足りない量だけ追加してこれまでいったルートに設定
				if(route < 0){ route += movedRoute.Length; }
				ship[i].SetPosition(ref movedRoute[route]);
			}
		}
	}
}
