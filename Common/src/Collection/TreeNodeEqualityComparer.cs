/*
 * Decides whether two tree nodes are equal by walking each up to its root and comparing the whole
 * trees: levels, data and children must match, and child order does not matter. Children are
 * sorted by data with the sort comparer, then paired one to one and compared recursively through a
 * LambdaEqualityComparer wrapping EqualsDepth.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Collection {
    public class TreeNodeEqualityComparer<T> : IEqualityComparer<TreeNode<T>> {
        private readonly IComparer<T> _dataComparer;
        private readonly IEqualityComparer<T> _dataEqualityComparer;

        public TreeNodeEqualityComparer(IComparer<T> dataComparer = null, IEqualityComparer<T> dataEqualityComparer = null)
        {
            _dataComparer = dataComparer ?? Comparer<T>.Default;
            // Left null on purpose: EqualsDepth then falls back to object Equals with its own null
            // checks on Data.
            _dataEqualityComparer = dataEqualityComparer;
        }

        public bool Equals(TreeNode<T> x, TreeNode<T> y)
        {
            if (x == null && y == null){
                return true;
            }
            // If only one side is null, the lifted int? compare is null against a number, which
            // also returns false here.
            if (x?.Level != y?.Level) {
                return false;
            }
            var xRoot = x;
            while (xRoot?.Parent != null) {
                xRoot = xRoot.Parent;
            }

            var yRoot = y;
            while (yRoot?.Parent != null) {
                yRoot = yRoot.Parent;
            }

            return EqualsDepth(xRoot, yRoot);
        }

        public int GetHashCode(TreeNode<T> obj)
        {
            // Equal nodes always share a level, so the level alone gives a consistent hash.
            return obj == null ? 0 : obj.Level.GetHashCode();
        }

        private bool EqualsDepth(TreeNode<T> x, TreeNode<T> y)
        {
            if (x == null && y == null){
                return true;
            }
            if (x == null ^ y == null){
                return false;
            }
            if (x?.Level != y?.Level) {
                return false;
            }
            if (_dataEqualityComparer != null) {
                if (!_dataEqualityComparer.Equals(x.Data, y.Data)) {
                    return false;
                }
            }
            else
            {
                // Exactly one null Data means unequal.
                if (x.Data == null ^ y.Data == null) {
                    return false;
                }

                if (x.Data != null && !x.Data.Equals(y.Data)) {
                    return false;
                }
            }

            // Sorting makes order irrelevant: children [b, a] and [a, b] both become [a, b];
            // OrderBy is stable, so ties keep their original order.
            var orderedXChildren = x.Children.OrderBy(c => c.Data, _dataComparer);
            var orderedYChildren = y.Children.OrderBy(c => c.Data, _dataComparer);
            // Different child counts make SequenceEqual false before any recursion finishes.
            return orderedXChildren.SequenceEqual(orderedYChildren, 
                new LambdaEqualityComparer<TreeNode<T>>(EqualsDepth, null));
        }
    }
}
