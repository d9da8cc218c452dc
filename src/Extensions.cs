/*
 * Adds checks for a zero-length string and for a sequence with no elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace Defiance
{
	public static class Extensions
	{
		public static bool IsEmpty(this string value) => value.Length == 0;

		public static bool None<T>(this IEnumerable<T> source) => !source.Any ();
	}
}
