// Stands in for the Boo and UnityScript runtimes that converted scripts call: string concatenation
// and the untyped Array. Leaves out every other runtime service and Array member.
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition (string aLeft, object aRight)
		{
			return aLeft + aRight;
		}
	}
}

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
