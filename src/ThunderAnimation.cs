/*
 * Makes a lightning texture flicker by moving its vertical texture offset to a random value every
 * 0.025 seconds. Awake fits the texture tiling to the object's X and Z scale.
 */
using UnityEngine;

public class ThunderAnimation : MonoBehaviour
{
	//アニメーションの速さ
	private const float WAIT_TIME = 0.025f;

	//マテリアル格納用
	private Material refMaterial;

	//テクスチャのオフセット値
	private float offset;

    private float ratio = 1;

	//カウンタ
	private float time;

	void Awake()
	{
		// Reading Renderer.material gives this object its own material instance, so offset changes
		// do not affect others that share the asset.
		refMaterial = GetComponent<Renderer>().material;
		refMaterial.SetTextureOffset ("_MainTex", new Vector2(0, offset));
        // Tiling follows local X and Z scale, and ratio stays 1, so a longer bolt repeats the
        // texture instead of stretching it.
        this.refMaterial.SetTextureScale("_MainTex", new Vector2(transform.localScale.x, transform.localScale.z * ratio));
	}
	
	void Update ()
	{
		//ローカル変数
        Vector2 pos;


		//カウンタが0になるまでは何もしない
		time -= Time.deltaTime;

		if( time > 0 )
		{
			return;
		}
		
		// The float form of Random.Range, so any offset from 0 to 1 can be picked; each jump is
		// random, not a smooth scroll.
		offset = Random.Range( 0f, 1f );
		pos = new Vector2( 0, offset );
		refMaterial.SetTextureOffset( "_MainTex", pos );
		
		//元に戻す
		time = ThunderAnimation.WAIT_TIME;
	}
}
