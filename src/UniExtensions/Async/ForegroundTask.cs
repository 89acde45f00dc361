/*
 * Empty YieldInstruction subclass with no members or behaviour of its own.
 */
using UnityEngine;

namespace UniExtensions.Async{
	public class ForegroundTask : YieldInstruction {
		
	}

}
