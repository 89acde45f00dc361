/*
 * Caches the MpUserData component on the same object and keeps this object alive across scene
 * loads.
 */
using UnityEngine;

public class GlobalScriptMan : MonoBehaviour {
    private MpUserData m_MpUserData;

	// Use this for initialization
    private void Awake()
    {
        m_MpUserData = GetComponent<MpUserData>();
        DontDestroyOnLoad(this);
	}

    public MpUserData GetMpUserData()
    {
        return m_MpUserData;
    }
}
