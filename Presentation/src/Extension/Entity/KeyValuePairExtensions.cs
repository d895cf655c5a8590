/*
 * Joins pairs into "[Key:Value,Key:Value]" with no spaces. An empty sequence gives "[]", and a
 * null value prints as empty text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Extension.Entity
{
	internal static class KeyValuePairExtensions
	{
		public static string PropertyKeyValuePairsToLogString(this IEnumerable<KeyValuePair<string, string>> keyValuePairs)
		{
			return $"[{string.Join(",", keyValuePairs.Select(x => $"{x.Key}:{x.Value}"))}]";
		}
	}
}
