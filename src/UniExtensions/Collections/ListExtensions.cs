/*
 * Extensions on List: Pop removes the item at an index and returns it.
 */
using System.Collections.Generic;

namespace UniExtensions.Collections
{
	public static class ListExtensions
	{
	    public static T Pop<T>(this List<T> list, int index) {
	        T item = list[index];
	        list.RemoveAt(index);
	        return item;
	    }
	}
}
