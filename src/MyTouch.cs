/*
 * Holds one finger's Unity Touch as a class, whose entries MyInput clears to null.
 */
using UnityEngine;

public class MyTouch
{
	public Touch touch;
}
