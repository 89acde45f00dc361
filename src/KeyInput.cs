/*
 * Mouse button numbers for MyInput, which takes them as int.
 */
public static class KeyInput
{
	public const int LEFT = 0;
}
