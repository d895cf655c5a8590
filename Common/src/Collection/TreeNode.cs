using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Common.Collection
{
    /// <summary>
    /// A node of a tree holding one data item; a node without parent is a root at level 0.
    /// </summary>
    public class TreeNode<T> : IEnumerable<TreeNode<T>>
    {
        private readonly List<TreeNode<T>> _children = new List<TreeNode<T>>();

        public TreeNode(TreeNode<T> parent)
        {
            Parent = parent;
            Level = parent == null ? 0 : parent.Level + 1;
        }

        public T Data { get; set; }

        public TreeNode<T> Parent { get; }

        public IEnumerable<TreeNode<T>> Children => _children;

        public int Level { get; }

        public bool IsLeaf => _children.Count == 0;

        public bool IsRoot => Parent == null;

        public TreeNode<T> AddChild(T data)
        {
            var child = new TreeNode<T>(this)
            {
                Data = data
            };
            _children.Add(child);
            return child;
        }

        /// <summary>
        /// Searches this node and its descendants depth first; null when no node matches.
        /// </summary>
        public TreeNode<T> FindTreeNode(Func<TreeNode<T>, bool> predicate)
        {
            if (predicate(this))
            {
                return this;
            }

            return _children.Select(c => c.FindTreeNode(predicate)).FirstOrDefault(n => n != null);
        }

        /// <summary>
        /// Enumerates this node and then its descendants, depth first.
        /// </summary>
        public IEnumerator<TreeNode<T>> GetEnumerator() =>
            new[] { this }.Concat(_children.SelectMany(c => c)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
