/*
 * Fade direction for Fade and FadePrefab: they read only the sign, negative fades in, positive fades
 * out and zero stops.
 */
public enum EnumFade
{
	FADE_IN = -1,
	FADE_STOP = 0,
	FADE_OUT = 1,
}
