/*
 * Runs queued actions on a fixed pool of threads that all read from one shared ring buffer.
 * Enqueue writes actions, Execute wakes every worker and can spin until the buffer is empty, and
 * Dispose interrupts the threads, which ends each worker at its next wait.
 */
using UnityEngine;
using UniExtensions.Collections;
using System.Threading;
using System;

namespace UniExtensions.Async{
	public class MapReduce : IDisposable {
	    
	    private class Worker {
	        
	        public Thread thread;
	        public AutoResetEvent ev;
	        private RingBuffer<Action> tasks;
	        
	        public Worker(RingBuffer<Action> tasks) {
	            
	            this.tasks = tasks;
	            
	            // Starts signalled, so an empty buffer costs one extra pass through the loop
	            // before the thread blocks; after that, each Set lets one wait pass.
	            ev = new AutoResetEvent(true);
	            
	            thread = new Thread(ProcessTasks);
	            thread.Start();
	        }
	        
	        private void ProcessTasks() {
	            
	            try {
	                while (true) {
	                    
	                    if (tasks.Empty) {
	                        ev.WaitOne();
	                        continue;
	                    }
	                    
	                    // An IndexOutOfRangeException from a read is ignored and the loop goes
	                    // on; any other exception, including any from a task, is logged and ends
	                    // this worker's thread.
	                    Action task;
	                    try {
	                        task = tasks.Read();
	                    }
	                    catch (IndexOutOfRangeException) {
	                        continue;
	                    }
	                    task();
	                }
	            }
	            catch (System.Exception e) {
	                Debug.LogWarning(e);
	            }
	        }
	    }

	        RingBuffer<Action> tasks;

        Worker[] workers;
	    
	    public MapReduce(int poolSize, int maxQueueSize) {
	        tasks = new RingBuffer<Action>(maxQueueSize);
	        workers = new Worker[poolSize];
	        
	        // worker thread
	        for (var i = 0; i < poolSize; i++) {
	            workers[i] = new Worker(tasks);
	        }
	    }

	    public void Enqueue(Action fn) {
	        tasks.Write(fn);
	    }
	    
	    public void Dispose() {
	        
	        // end thread (Thread.Abort is not supported on .NET)
	        foreach (var worker in workers) {
	            
	                worker.thread.Interrupt();
	        }
	    }
	    
	    public void Execute(bool wait = false) {
	        
	        // resume worker thread
	        foreach (var worker in workers) {
	            worker.ev.Set();
	        }
	        
	        // wait until queue is empty
	        if (wait) {
	            while (!tasks.Empty) {
	            }
	        }
	    }
	    
	    // if all task process is done. don't wait
	    public bool Done {
	        // Empty means every action has been taken from the buffer, not that every action has
	        // finished running.
	        get {
	            return tasks.Empty;
	        }
	    }
	}

}
