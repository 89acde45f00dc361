/*
 * Wraps an enumerator so a coroutine can be paused or stopped from outside: enumerating it steps
 * the wrapped task and yields its values, yields null without advancing while suspended, and ends
 * at the next step after Abort.
 */
using UnityEngine;
using System.Collections;

namespace UniExtensions.Async{
	
	public class ExtCoroutine :IEnumerable {
		
	    private bool abort = false;
	    private bool suspend = false;
	    private IEnumerator coroutine = null;
	    
	    public ExtCoroutine(IEnumerator task) {
	        coroutine = task;
	    }
	    
	    public void Start() {
	    }
	    
	    public void Abort() {
	        abort = true;
	    }
	    
	    public void Suspend() {
	        suspend = true;
	    }
	    
	    public void Resume() {
	        suspend = false;
	    }
	    
	    public IEnumerator GetEnumerator() {
	        while (!abort) {
	            if (suspend) {
	                yield return null;
	            }
	            else if (coroutine.MoveNext()) {
	                yield return coroutine.Current;
	            }
	            else {
	                break;
	            }
	        }
	    }
	}

}
