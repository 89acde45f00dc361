/*
 * Skybox faces in the order of GameManager.ChangeSkyBox's texture property names (_FrontTex ..
 * _DownTex).
 */
public enum SKY_BOX_SIDE
{
	FRONT,
	BACK,
	LEFT,
	RIGHT,
	UP,
	DOWN,
}
