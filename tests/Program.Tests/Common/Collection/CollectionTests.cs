/*
 * Exercises the helpers in Common.Collection and Common.Extension with small hand-built inputs.
 * The cases cover equality and ordering comparers built from lambdas, a depth-first search over
 * nested read-only dictionaries with a depth limit, and collections that raise change
 * notifications. They also cover a list that converts items lazily and disposes them, a view that
 * puts fixed items before an observable collection, order-insensitive tree equality, and set rules
 * on sequences. Every test builds its own data, so the tests can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using Common.Collection;
using Common.Extension;
using Xunit;

namespace Program.Tests.Common.Collection
{
    public class CollectionTests
    {
        [Fact]
        public void PropertyComparersMakeEqualByTheirPropertyAndACompositeNeedsAllOfThem()
        {
            var byLength = LambdaEqualityComparer.Create<string, int>(s => s.Length);
            var byFirst = LambdaEqualityComparer.Create<string, char>(s => s[0]);

            // "ab" and "cd" both have length 2, so Distinct keeps only the first of them; "c" has
            // length 1 and stays.
            Assert.Equal(new[] { "ab", "c" }, new[] { "ab", "cd", "c" }.Distinct(byLength));
            // The composite needs both the length and the first character to match; "ab" and "cd"
            // differ in their first character, so all three items stay.
            Assert.Equal(new[] { "ab", "cd", "c" }, new[] { "ab", "cd", "c" }.Distinct(CompositeEqualityComparer.Create(byLength, byFirst)));
            // Ordering uses the first character with a reversed char comparer, so "b" sorts before
            // "a".
            Assert.Equal(new[] { "b", "a" }, new[] { "a", "b" }.OrderBy(s => s, LambdaComparer.Create<string, char>(s => s[0], Comparer<char>.Create((x, y) => y.CompareTo(x)))));
        }

        [Fact]
        public void TheDepthFirstSearcherFindsThePathsToAValueAndToAKeyAtTheLastLevel()
        {
            IReadOnlyDictionary<string, object> Node(params (string Key, object Value)[] entries)
                => entries.ToDictionary(e => e.Key, e => e.Value);
            // Shape: a holds {b: "x", x: {c: "y"}} and d holds "x"; the key "x" under a holds a
            // dictionary, not the value "x".
            var tree = Node(("a", Node(("b", "x"), ("x", Node(("c", "y"))))), ("d", "x"));

            // With no practical depth limit, only entries whose value is "x" match: a/b and d.
            var all = new DepthFirstSearcher().DepthFirstSearch(tree, "x", int.MaxValue);
            Assert.Equal(new[] { "a/b", "d" }, all.Select(p => string.Join("/", p)));

            // At the depth limit, entries match by key instead of value: with limit 2, a/x matches
            // by its key while a/b, whose value is "x", no longer matches; d sits at level 1 and
            // still matches by value.
            var limited = new DepthFirstSearcher().DepthFirstSearch(tree, "x", 2);
            Assert.Equal(new[] { "a/x", "d" }, limited.Select(p => string.Join("/", p)));
        }

        [Fact]
        public void TheObservableStackReportsPushPopAndClear()
        {
            var stack = new ObservableStack<int>();
            var actions = new List<NotifyCollectionChangedAction>();
            stack.CollectionChanged += (_, e) => actions.Add(e.Action);

            // A TryPop on an empty stack returns false, and the expected list of actions shows it
            // raises no event.
            Assert.False(stack.TryPop(out _));
            stack.Push(1);
            stack.Push(2);
            Assert.True(stack.TryPop(out var popped));
            stack.Clear();

            Assert.Equal(2, popped);
            // Two Adds for the pushes, one Remove for the successful pop and one Reset for Clear.
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Reset }, actions);
        }

        [Fact]
        public void TheLazyListConvertsEachItemOnceAndDisposesOnlyWhatItConverted()
        {
            var conversions = 0;
            var list = new ReadOnlyLazyConvertedList<int, BooleanDisposable>(new[] { 1, 2, 3 }, _ => { conversions++; return new BooleanDisposable(); });

            var first = list[0];
            // Take(2) reads items 0 and 1; item 0 was already converted by the indexer and is
            // handed back again, so only one more conversion happens and item 2 is never
            // converted.
            var enumerated = list.Take(2).ToList();
            list.Dispose();

            Assert.Same(first, enumerated[0]);
            Assert.Equal(2, conversions);
            Assert.All(enumerated, d => Assert.True(d.IsDisposed));
        }

        [Fact]
        public void PrependedItemsComeFirstAndShiftTheIndicesOfTheBackingChanges()
        {
            var backing = new ObservableCollection<string> { "b" };
            // "all" is placed in front of every item of the backing collection.
            var list = new ReadOnlyObservableCollectionWithPrependedItems<string, ObservableCollection<string>>(backing, "all");
            NotifyCollectionChangedEventArgs raised = null;
            list.CollectionChanged += (_, e) => raised = e;

            backing.Insert(0, "a");

            Assert.Equal(new[] { "all", "a", "b" }, list);
            Assert.Equal("a", list[1]);
            // An insert at index 0 of the backing collection is reported at index 1, because the
            // one prepended item shifts every backing index.
            Assert.Equal(1, raised.NewStartingIndex);
        }

        [Fact]
        public void TreesAreEqualWhateverTheOrderOfTheirChildren()
        {
            // Builds a root holding "r" with one child per given string, added in the given order.
            TreeNode<string> Tree(params string[] children)
            {
                var root = new TreeNode<string>(null) { Data = "r" };
                foreach (var child in children)
                {
                    root.AddChild(child);
                }

                return root;
            }

            var comparer = new TreeNodeEqualityComparer<string>();
            // Children are compared without regard to their order.
            Assert.True(comparer.Equals(Tree("a", "b"), Tree("b", "a")));
            Assert.False(comparer.Equals(Tree("a", "b"), Tree("a", "c")));
            // Child nodes taken out of two separate trees are compared as well, not only roots.
            Assert.True(comparer.Equals(Tree("a", "b").Children.First(), Tree("b", "a").Children.Last()));
        }

        [Fact]
        public void SetRulesTreatAnEmptyListAsMatchingAllAndIntersectEverySequence()
        {
            // An empty sequence counts as containing any value.
            Assert.True(new int[0].ContainsOrIsEmpty(5));
            Assert.False(new[] { 1 }.ContainsOrIsEmpty(5));
            // Only 3 is present in {1,2,3}, {2,3} and {3,4}.
            Assert.Equal(new[] { 3 }, new[] { new[] { 1, 2, 3 }, new[] { 2, 3 }, new[] { 3, 4 } }.IntersectAll<int[], int>());
        }
    }
}
