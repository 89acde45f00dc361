/*
 * Moves a box along +z, adding accle to its speed each frame, and carries a spawned item at its
 * own position until the box's z reaches 0.9 × MyMath.GetScreenTopOfWorld(). There it turns on the
 * item's script and collider and lets go of the item. The box keeps moving and is destroyed once
 * Hit.HitScreenOutSurplus reports it off screen. SetItem uses refTransform, so it needs Awake to
 * have run; it creates the item disabled and records it in a static ten-slot list that IsExistItem
 * scans.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour 
{
	
	public float velocity;			//箱の移動速度
	public float accle;				//箱の移動の加速度
	
	private GameObject itemPrefab;		//item生成用
	private GameObject itemObject;		//生成したitem
	private MonoBehaviour itemScript;	//生成したitemのスクリプトを取得
	private Collider itemCollider;		//生成したitemのコリジョン
	private Vector3 itemOffset;			//item生成座標のOffset

	private Transform refTransform;		//参照用のトランスフォーム

	private float limitZ;				//画面奥のちょっと前の座標を記憶させるため

	private int state;					//自身の状態
 


    //生成済みのアイテム群を保持(存在しているアイテムは再生成しない)
    private static GameObject[] createItemObject = new GameObject[10];
	
	// Use this for initialization
	void Awake ()
	{
		refTransform = transform;
		limitZ = MyMath.GetScreenTopOfWorld() * 0.9f;	//画面奥の9割の座標
		itemOffset = new Vector3(0.0f, 0.0f, 0.0f);	//箱とitem出現座標のズレをなくす		

		if(createItemObject == null){
			createItemObject = new GameObject[10];
		}

	}
	
	//出てきアイテムを動かす
	void Update () 
	{
		//移動処理
		velocity += accle;
		Vector3 pos = transform.position; 
		pos.z += velocity * Time.deltaTime;
		refTransform.position = pos;
		
		//Item出現時
		if (state == 0 && itemObject != null){
			// This branch needs SetItem to have run; with itemObject null the box goes straight to
			// the off-screen check below.
			itemObject.transform.position = pos + itemOffset;
			if(pos.z >= limitZ){
				//コリジョン有効
				itemScript.enabled = true;
				if(itemCollider != null){
					itemCollider.enabled = true;
				}
				state++;
			}
		}
		
		//箱自身
		else{
			//画面外のチェック
			if(Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z) == true){
				Destroy(this.gameObject);
			}
		}				
	}

	//----------------
    //Item設定
	//----------------
	public void SetItem(GameObject item)
	{
		//Item生成
		itemPrefab = item;
	    itemObject = (GameObject)Instantiate(itemPrefab);
		itemObject.transform.position = refTransform.position + itemOffset;
		itemScript = itemObject.GetComponent("MonoBehaviour") as MonoBehaviour;


		//コリジョン無効
		itemScript.enabled = false;		
		itemCollider = itemObject.GetComponent<Collider>();
		if(itemCollider != null){
			itemCollider.enabled = false;
		}
		
		//登録
		for(int i = 0, length = createItemObject.Length; i < length; i++){
			// Slots free themselves, because a destroyed GameObject compares equal to null:
			// SetItem reuses them and IsExistItem skips them. With all ten slots holding live
			// items, a new item is not recorded.
			if(createItemObject[i] == null){
				createItemObject[i] = itemObject;
			    break;
            }
		}
	}

    //----------------------
    //一つでもアイテムが存在するか
    //----------------------
    public static bool IsExistItem()
    {
        foreach(GameObject item in createItemObject){
            if(item != null){
                return true;
            }
        }

		return false;
    }
}
