/*
 * Collects the key paths through a nested string-keyed dictionary that lead to a searched string,
 * either as a string value or, at the depth limit, as a key. The walk starts at depth 1 with an
 * empty path, and each recursive call appends the key it descends through, so {"a": {"b": "x"}}
 * searched for "x" yields the path a, b. Values other than strings, dictionaries and null are
 * skipped.
 */
using System.Collections.Generic;
using System.Linq;

namespace Common.Collection
{
    public class DepthFirstSearcher
    {
        public IList<IEnumerable<string>> DepthFirstSearch(IReadOnlyDictionary<string, object> node, string value, int maxDepth)
        {
            List<IEnumerable<string>> list = new List<IEnumerable<string>>();
            RecursiveSearch(node, value, maxDepth, 1, Enumerable.Empty<string>(), list);
            return list;
        }

        private void RecursiveSearch(object node, string searchedValue, int maxDepth, int currentDepth, IEnumerable<string> currentPath, IList<IEnumerable<string>> foundPaths)
        {
            // A null value, or a node past the depth limit, matches when the key leading to it
            // equals the searched string.
            if (node == null || (maxDepth != int.MaxValue && currentDepth > maxDepth + 1))
            {
                if (currentPath.LastOrDefault() == searchedValue)
                {
                    foundPaths.Add(currentPath);
                }
            }
            else if (node is string stringValue)
            {
                if (stringValue == searchedValue) {
                    foundPaths.Add(currentPath);
                }
            }
            else if (node is IReadOnlyDictionary<string, object> readOnlyDictionary) {
                if (maxDepth == currentDepth)
                {
                    if (readOnlyDictionary.ContainsKey(searchedValue))
                    {
                        foundPaths.Add(currentPath.Append(searchedValue));
                        return;
                    }
                }
                foreach (string key in readOnlyDictionary.Keys)
                {
                    RecursiveSearch(readOnlyDictionary[key], searchedValue, maxDepth, currentDepth + 1, currentPath.Append(key), foundPaths);
                }
            }
        }
    }
}
