/*
 * Option pod. It caches its transform, lets its owner set and read its position, and each frame
 * asks the PlayerGun given through SetScript to create an option vulcan at that position.
 */
using UnityEngine;
//オプションファンネルのスクリプト
public class PlayerOption : MonoBehaviour
{
	
	private Transform refTransform;
	private PlayerGun refGunScript;
	
	
	
	protected void Awake()
	{
		refTransform = transform;
	}
	
	
void Update()
{
//オプションファンネルのオブジェクトにプレイヤーガンがないよ
	if(refGunScript == null)
	{
		// Until SetScript runs, every frame logs this and returns.
		Debug.Log("ないよ");
		return;
	}
	refGunScript.CreateOptionVulcan(refTransform.position);
   
 }
	
	
	//オプションの位置を設定
	public void SetPosition( Vector3 position )
	{
		refTransform.position = position;
	}
	//オプションファンネルの位置をベクトルで取ってきます
	public Vector3 GetPosition()
	{
		return refTransform.position;
	}
	
	//オプションファンネルにスクリプトをセット
	public void SetScript( PlayerGun script )
	{
		refGunScript = script;
	}
}
