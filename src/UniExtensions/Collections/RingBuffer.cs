/*
 * Fixed-size array queue with raw head and tail counters; the Head and Tail properties wrap them
 * by capacity, and Read resets both to zero once the buffer drains.
 */
namespace UniExtensions.Collections
{
	public class RingBuffer<T>
	{
	    private T[] buffer;
	    
	    private int capacity;
	    private int head, tail;
	    
	    public RingBuffer(int capacity)
	    {
	        this.capacity = capacity;
	        this.buffer = new T[capacity];
	        this.head = this.tail = 0;
	    }
	    
	    public void Reset() {
	        this.head = this.tail = 0;
	    }
	    
	    public void Write(T item) {
	        buffer[Tail] = item;
	        ++tail;
	    }
	    
	    public T Read() {
	        var item = buffer[Head];
	        ++head;
	        
	        if (Head == Tail) {
	            Reset();
	        }
	        
	        return item;
	    }
	    
	    int Head {
	        get {
	            // With capacity 4, a counter of 5 maps to slot 1; a capacity of 0 throws on any
	            // access.
	            return head % capacity;
	        }
	        set {
	            head = value;
	        }
	    }
	    
	    int Tail {
	        get {
	            return tail % capacity;
	        }
	        set {
	            tail = value;
	        }
	    }
	    
	    public int Count {
	        get {
	            // Uses the raw counters, as does Empty.
	            return tail - head;
	        }
	    }
	    
	    public bool Empty {
	        get {
	            return head == tail;
	        }
	    }
	}
}
