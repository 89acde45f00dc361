/*
 * Scrolls the main texture vertically at a quarter of a texture per second, so it wraps every four
 * seconds.
 */
using UnityEngine;

public class BackGroundUVAnim : MonoBehaviour {

	private Material refMaterial;
	
	private float offset;

	
	void Awake () {
		refMaterial = GetComponent<Renderer>().material;

		refMaterial.SetTextureOffset( "_MainTex", Vector2.zero );
	}
	
	// Update is called once per frame
	void Update () {
		offset += Time.deltaTime * 0.25f;
		if( offset > 1f ){
			offset -= 1f;
		}
		
		Vector2 _uv = new Vector2( 0f, offset );
		refMaterial.SetTextureOffset( "_MainTex", _uv );
	}
}
