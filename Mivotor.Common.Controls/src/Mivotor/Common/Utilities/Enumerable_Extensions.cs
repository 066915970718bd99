using System.Collections.Generic;
using System.Text;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Extension methods for sequences.
	/// </summary>
	public static class Enumerable_Extensions
	{
		/// <summary>
		/// The items' texts joined by ", ", for example "a, b". Null items give empty texts.
		/// </summary>
		public static string ToDelimitedString<T>(this IEnumerable<T> items)
		{
			var text = new StringBuilder();
			bool isFirst = true;
			foreach (T item in items)
			{
				if (!isFirst)
					text.Append(", ");
				isFirst = false;
				text.Append(item == null ? string.Empty : item.ToString());
			}
			return text.ToString();
		}
	}
}
