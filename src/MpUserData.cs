using UnityEngine;
/// <summary>
/// 各端末情報
/// </summary>
public class MpUserData : MonoBehaviour
{
	public enum eSeesionMode
	{
		UNKNOWN = 0,

		SERVER,		// P1
		CLIENT		// P2
	};

	private eSeesionMode m_SeesionMode;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// 初期化
		m_SeesionMode = eSeesionMode.UNKNOWN;
	}
	
	// 設定
	public void SetSeesionMode( eSeesionMode mode )
	{
		m_SeesionMode = mode;
	}

	// 取得
	public eSeesionMode GetSeesionMode()
	{
		return m_SeesionMode;
	}
}
