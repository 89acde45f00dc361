/*
 * Plays a formation swap. Set spawns three ship prefabs at the given slot positions, hides the
 * player and pauses its scripts. Update then slides each living ship into its neighbour's slot
 * over CHANGE_FRAME frames, restores the player, and removes the ships and itself. Set must run
 * before the first Update, because Update reads the arrays Set fills. Only scripts and colliders
 * that Set found enabled are recorded, so the restore step re-enables just those.
 */
using UnityEngine;

/*
	陣形切り替えオブジェクト
*/

/*
	Playerアタッチ
	陣形切り替えを行うオブジェクト
*/
public class PlayerChangeFormation:MonoBehaviour{
	//定数定義
	private const int CHANGE_FRAME=10;
	
	//メンバ変数
	private GameObject[] playerObject;	//Playerのオブジェクト
	/// <summary>
	/// Scripts that Set switched off on the player and its children; unused slots of the 20 stay
	/// null, and the restore loop skips them.
	/// </summary>
	private MonoBehaviour[] playerMono;	//Playerのスクリプト
	private GameObject[] ship;	//フォーメーションに従う戦艦
	private Transform[] shipTransform;	//戦艦のTransform
	private Collider[] shipCollider;	//戦艦のCollider
	private Vector3[] shipPosition;	//戦艦の初期位置
	private Vector3[] targetPosition;	//戦艦の最終位置
	private Vector3[] diffVector;	//戦艦の移動差分ベクトル
	private int[] shipOrder;	//戦艦の順序
	/// <summary>
	/// Starts at three and drops by one per ship whose player life is zero or less; the move loops
	/// cover indices 0 to shipNum-1 only.
	/// </summary>
	private int shipNum;	//有効な戦艦の数
	private int frame;	//経過フレーム
	
	private void Awake(){
	}
	
	private void Start(){
	}
	
	/*
		1フレーム
	*/
	private void Update(){
		//移動中
		if(frame<=CHANGE_FRAME){
			//戦艦を移動させる
			for(int i=0;i<shipNum;i++){
				// Each step adds one tenth of the total offset; frame runs 0 to 9 here, giving ten
				// steps, so the ship lands on its target as frame reaches CHANGE_FRAME.
				Vector3 currentPos=shipTransform[i].position+diffVector[i];
				shipTransform[i].position=currentPos;
			}
			
			frame++;
		}
		//最終フレーム
		if(frame==CHANGE_FRAME){
			//エフェクト表示
			RequestChangeEffect();
			
			//Playerスクリプトを再開
			int length=playerMono.Length;
			// Turns back on every script recorded by Set.
			for(int i=0;i<length;i++){
				if(playerMono[i]!=null){
					playerMono[i].enabled=true;
				}
			}
			
			//プレイヤーのオブジェクトを再開
			length=playerObject.Length;
			for(int i=0;i<length;i++){
				if(playerObject[i]!=null){
					// Each recorded child needs a Renderer and a first child with one, the same
					// parts Set hid.
					playerObject[i].GetComponent<Renderer>().enabled=true;
					playerObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled=true;
				}
				// Entries exist only for colliders Set turned off, so colliders that were already
				// off stay off.
				if(shipCollider[i]!=null){
					shipCollider[i].enabled=true;
				}
			}
			
			//戦艦オブジェクトの削除
			for(int i=0;i<3;i++){
				// All three ship copies are destroyed, including any deactivated as dead.
				Destroy(ship[i]);
			}
			
			//自信も削除
			Destroy(gameObject);
		}
	}
	
	/*
		陣形切り替えの設定
	*/
	public void Set(GameObject player,int[] order,Vector3[] position){
		//パラメータの保存
		//陣形順序
		shipOrder=order;
		//戦艦の位置(Player)から
		shipPosition=position;
		
		//配列サイズ決め
		shipTransform=new Transform[3];
		targetPosition=new Vector3[3];
		diffVector=new Vector3[3];
		ship=new GameObject[3];
		
		// Dead ships keep their index and stay deactivated rather than being removed from the
		// arrays.
		shipNum=3;
		//戦艦のオブジェクトを創る
		for(int i=0;i<3;i++){
			int id=shipOrder[i];
			// The prefab path comes from the order id, e.g. id 2 loads Prefab/2.
			ship[i]=(GameObject)Instantiate(Resources.Load("Prefab/"+id));
			shipTransform[i]=ship[i].transform;
			shipTransform[i].position=shipPosition[i];	//初期位置代入
			
			//生存しているか
			if(GameManager.GetPlayerLife(id)<=0){
				//戦艦の配列を少なくしてそのまま
				ship[i].SetActiveRecursively(false);
				shipNum--;
			}
		}
		
		//陣形の移動値を求める
		for(int i=0;i<shipNum;i++){
			//移動先の取得
			int prevIndex=(i+shipNum-1)%shipNum;
			// Each ship takes the previous slot, wrapping around. With shipNum 3, ship 0 goes to
			// slot 2, ship 1 to slot 0 and ship 2 to slot 1; with shipNum 2, ships 0 and 1 swap.
			targetPosition[i]=shipPosition[prevIndex];
			//差分値を求める
			diffVector[i]=(targetPosition[i]-shipPosition[i])/CHANGE_FRAME;
		}
		
		//プレイヤーのオブジェクト無効化
		//PlayerResult,Player,PlayerRoboGun(PlayerGun,PlayerAir)
		playerMono=new MonoBehaviour[20];
		// Shared write index across the player and its children, so all disabled scripts together
		// must fit in the 20 slots.
		int usedMonoSize=0;
		MonoBehaviour[] mono=player.GetComponents<MonoBehaviour>();
		for(int i=0;i<mono.Length;i++){
			if(mono[i].enabled){
				playerMono[usedMonoSize++]=mono[i];
				mono[i].enabled=false;
			}
		}
		
		//Boy,Sencer,Charge,MainBoy,SubBoy
		//スクリプト削除で再アタッチしたらバグるっぽかったので削除はしない
		int playerLength=6;
		playerObject=new GameObject[playerLength];
		shipCollider=new Collider[playerLength];
		for(int i=0;i<playerLength;i++){
			// Expects at least six children; inactive ones are neither recorded nor changed.
			GameObject childObject=player.transform.GetChild(i).gameObject;
			if(childObject.active){
				playerObject[i]=childObject;
				//レンダラー無効化
				playerObject[i].GetComponent<Renderer>().enabled=false;
				//当たり判定停止
				if(playerObject[i].GetComponent<Collider>().enabled){
					playerObject[i].GetComponent<Collider>().enabled=false;
					shipCollider[i]=playerObject[i].GetComponent<Collider>();
				}
				//部位レンダラー
				playerObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled=false;
				//スクリプト無効化
				mono=childObject.GetComponents<MonoBehaviour>();
				for(int k=0;k<mono.Length;k++){
					if(mono[k].enabled){
						playerMono[usedMonoSize++]=mono[k];
						mono[k].enabled=false;
					}
				}
			}
		}
	}
	
	/*
		陣形切り替えエフェクトを発生する
	*/
	protected void RequestChangeEffect(){
		// White fade-in lasting CHANGE_FRAME*0.01, i.e. 0.1 for ten frames, requested on the frame
		// the ships arrive.
		GameObject obj=(GameObject)Instantiate(Resources.Load("FadePrefab"));
		FadePrefab fade=(FadePrefab)obj.GetComponent("FadePrefab");
		fade.SetFadeColor(1,1,1);
		fade.FadeRequest(EnumFade.FADE_IN,CHANGE_FRAME*0.01f);
	}
}
