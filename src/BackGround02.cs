/*
 * Colony background that keeps its textures and skips the stage-based reload.
 */
using UnityEngine;

public class BackGround02 : BackGround {

	protected override void InitEachAwake ()
	{
	}

}
