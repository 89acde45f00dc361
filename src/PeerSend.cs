/*
 * Relays the local player's input vector to the connected peer and keeps the latest vector
 * received. Awake renames the object to its class name "PeerSend" and keeps it across scene loads.
 * A connect event starts a coroutine that, while connected, sends x and z every 0.1 s, naming
 * "PeerSend" and "SetOtherPlayerPos" to GameKitBinding.sendData; a disconnect stops it.
 * MpPlayerController writes with SetPlayerPos and reads with GetOtherPlayerPos every frame.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class PeerSend : MonoBehaviour
{
	private Vector3 m_OtherPlayerPos;
	private Vector3	m_PlayerPos;
	
	private void Awake()
	{
		// ここに書いた理由
		// GlobalScript上で使用するととNullで帰ってくるので
		// playSceneで呼ぶとNullで取得が帰ってあるので
		// BaseSceneに移そうにも無理だった
		gameObject.name = ( this.GetType().ToString() );

		// マルチプレイ時のデータをゲーム中の間
		m_OtherPlayerPos = new Vector3(0,0,0);
		m_PlayerPos = new Vector3(0,0,0);

		DontDestroyOnLoad(this);
	}
	
	private void Start () {
		GameKitManager.peerConnected += onPeerConnected;
		GameKitManager.peerDisconnected += onPeerDisconnect;
		GameKitManager.peerPickerCancelled += onPeerPickerCanceled;
	}
	

	private void OnDisable () {
		GameKitManager.peerConnected -= onPeerConnected;
		GameKitManager.peerDisconnected -= onPeerDisconnect;
		GameKitManager.peerPickerCancelled -= onPeerPickerCanceled;
	}
	
	public void onPeerConnected( string peerId )
	{
		Debug.Log( "PeerConnected event fired with peerId: " + peerId );
		StartCoroutine(PeerSendData());
	}
	
	
	public void onPeerDisconnect( string peerId )
	{
		Debug.Log( "PeerDisconnected event fired with peerId: " + peerId );
		StopAllCoroutines();
	}
	
	
	public void onPeerPickerCanceled()
	{
		Debug.Log( "PeerPickerCancelled event fired " );
	}

	/// 接続相手にデータ送信
	public IEnumerator PeerSendData()
	{
		while( GameKitManager.isConnected() )
		{
			// 操作をしてスマホからPCにデータを送る
			string touchData = m_PlayerPos.x.ToString(CultureInfo.InvariantCulture) + "," + m_PlayerPos.z.ToString(CultureInfo.InvariantCulture);

			// データを受け取るキャラクター宛に送る
			GameKitBinding.sendData( "PeerSend", "SetOtherPlayerPos", touchData, false );

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void SetOtherPlayerPos( string param )
	{
		// 移動情報分解
		string[] strKeyValue = param.Split(new char[] { ',' });
		// Only exactly two fields are accepted, otherwise the previous value stays; float.Parse
		// throws on a non-numeric field.
		if( strKeyValue.Length == 2 )
		{
			float x = float.Parse(strKeyValue[0], CultureInfo.InvariantCulture);
			float y = float.Parse(strKeyValue[1], CultureInfo.InvariantCulture);
			Vector3 playerPos = new Vector3(x,0,y) ;
			m_OtherPlayerPos = playerPos;
		}
	}

	public Vector3 GetOtherPlayerPos()
	{
		return m_OtherPlayerPos;
	}

	public void SetPlayerPos( Vector3 pos )
	{
		m_PlayerPos = pos;
	}
}
