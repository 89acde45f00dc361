/*
 * Min-heap in a List ordered by CompareTo, so index 0 holds the smallest item. Push appends and
 * sifts the item toward the root; Pop moves the last item into the root and sifts it back down,
 * and both hold a lock on the queue while they reshape it.
 */
using System;
using System.Collections.Generic;

namespace UniExtensions.Collections {

	public class PriorityQueue<T> where T : IComparable {
		    
		    private List<T> items;
		    
		    public PriorityQueue()  {
		        items = new List<T>();
		    }

		    public bool Contains(T item) {
		        return items.Contains(item);
		    }

		    public bool Empty {
		        get {
		            return items.Count == 0;
		        }
		    } 

		    /// <summary>
		    /// Any non-empty queue returns the root; an empty one throws.
		    /// </summary>
		    public T First {
		        get {
		            if (items.Count > 1) {
		                return items[0];
		            }
		            
		            return items[items.Count - 1];
		        }
		    }

		    public void Push(T item) {
		        lock (this) {
		            items.Add(item);
		            SiftDown(0, items.Count - 1);
		        }
		    }

		    /// <summary>
		    /// Example: after pushing 5, 3 and 8 the list is [3, 5, 8]; Pop removes 8, puts it at
		    /// the root and sifts to [5, 8], returning 3. Popping an empty queue throws from the
		    /// list indexer.
		    /// </summary>
		    public T Pop() {
		        
		        lock (this) {
		            
		            T item;
		            
		            var last = items[items.Count - 1];
		            items.RemoveAt(items.Count - 1);
		            
		            if (items.Count > 0) {
		                item  = items[0];
		                items[0] = last;
		                SiftUp(0);
		            }
		            else {
		                item = last;
		            }
		            return item;
		        }
		    }
		                        
		    int Compare(T A, T B) {
		        return A.CompareTo(B);
		    }
		    
		    void SiftDown(int startpos, int pos) {
		        var item = items[pos];
		        
		        int parentpos;
		        while (pos > startpos) {
		            parentpos = (pos - 1) >> 1;
		            var parent = items[parentpos];
		            if (Compare(parent, item) <= 0) {
		                break;
		            }
		            items[pos] = parent;
		            pos = parentpos;
		        }
		        
		        items[pos] = item;
		    }
		    
		    
		    /// <summary>
		    /// Fills the hole by moving the smaller child up until a leaf is reached, taking the
		    /// right child on ties, then places the item there and lets SiftDown raise it to its
		    /// place.
		    /// </summary>
		    void SiftUp(int pos) {
		        
		        var count = items.Count;
		        var startpos = pos;
		        var item = items[pos];
		        
		        int child = 2 * pos + 1;// left-leaf
		        int sibling;
		        
		        while (child < count) {
		            
		            sibling = child + 1; 
		            
		            if ((sibling < count) && Compare(items[sibling], items[child]) <= 0) {
		                child = sibling;
		            }
		            
		            items[pos] = items[child];
		            pos = child;
		            child = 2 * pos + 1;
		        }
		        
		        items[pos] = item;
		        
		        SiftDown(startpos, pos);
		    }
	}

}
