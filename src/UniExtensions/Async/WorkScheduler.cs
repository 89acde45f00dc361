/*
 * Runs coroutine work items one after another for each name.
 */
using UnityEngine;
using UniExtensions.Collections;
using System.Collections.Generic;

namespace UniExtensions.Async{

	public class WorkScheduler : MonoBehaviour {
		
	    Dictionary<string, List<System.Collections.IEnumerator>> queues = new Dictionary<string, List<System.Collections.IEnumerator>>();
	    
	    /// <summary>
	    /// The first item for a name creates its list and starts one ProcessQueue; later items join
	    /// that list while it exists.
	    /// </summary>
	    public void ScheduleWorkItem(string name, System.Collections.IEnumerator task) {
	        
	        var contain = queues.ContainsKey(name);
	        
	        if (!contain) {
	            queues[name] = new List<System.Collections.IEnumerator>();
	            StartCoroutine(ProcessQueue(name));
	        }
	        
	        queues[name].Add(task);
	    }
	    
	    /// <summary>
	    /// Waits a frame, runs the next task to its end, and repeats; an empty list removes the
	    /// name. Example: A and B scheduled together run A from the next frame, then B a frame
	    /// after A ends.
	    /// </summary>
	    System.Collections.IEnumerator ProcessQueue(string name) {
	        var tasks = queues[name];
	        
	        while (true) {
	            
	            yield return null;
	            
	            if (tasks.Count > 0) {
	                System.Collections.IEnumerator task = tasks.Pop(0);
	                while (task.MoveNext()) {
	                    yield return task.Current;
	                }
	            }
	            
	            if (tasks.Count == 0) {
	                queues.Remove(name);
	                yield break;
	            }
	        }
	    }
	}

}
