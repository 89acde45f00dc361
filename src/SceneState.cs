/*
 * Where a BaseScene stands: START while the fade-in runs, PLAY after it, END while it fades out to
 * the next scene.
 */
public enum SceneState
{
	START,
	PLAY,
	END,
}
