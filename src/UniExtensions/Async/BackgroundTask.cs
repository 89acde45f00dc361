/*
 * Empty YieldInstruction subclass; it adds no members or behaviour.
 */
using UnityEngine;

namespace UniExtensions.Async{
	public class BackgroundTask : YieldInstruction {
	
	}

}
