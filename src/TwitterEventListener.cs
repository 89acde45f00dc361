using UnityEngine;


//--------------------------------------------
//	TwitterEventListenerクラス
//--------------------------------------------
public class TwitterEventListener : MonoBehaviour
{
}
