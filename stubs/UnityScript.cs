// Stands in for the UnityScript runtime that converted scripts call: the untyped Array. Leaves out
// every other runtime service and Array member.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public void Add (object aItem)
		{
			items.Add(aItem);
		}

		public IEnumerator GetEnumerator ()
		{
			return items.GetEnumerator();
		}
	}
}
