/*
 * Helpers for TreeNode trees that climb Parent links upward or build a mapped copy downward.
 * GetParents projects GetParentNodes onto Data. Transform copies the given node's subtree through
 * a recursive helper, so the copy never includes the source's ancestors.
 */
using Common.Collection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Extension.Collection
{
    public static class TreeNodeExtensions
    {
        /// <summary>
        /// Follows Parent until a node without one is found. A null node returns null, and a node
        /// with no parent returns itself.
        /// </summary>
        public static TreeNode<T> GetRoot<T>(this TreeNode<T> node)
        {
            var root = node;
            while (root != null && root.Parent != null)
            {
                root = root.Parent;
            }
            return root;
        }

        /// <summary>
        /// Ancestors are collected nearest first and exclude the node itself. For C under B under A
        /// the result is [A, B] by default and [B, A] when the flag is false. A null node or a root
        /// gives an empty list.
        /// </summary>
        public static IEnumerable<TreeNode<T>> GetParentNodes<T>(this TreeNode<T> node, bool orderFromRootToCurrentNode = true)
        {
            var parents = new List<TreeNode<T>>();
            var first = node;
            while (first?.Parent != null)
            {
                parents.Add(first.Parent);
                first = first.Parent;
            }

            if (orderFromRootToCurrentNode)
            {
                parents.Reverse();
            }
            return parents;
        }

        public static IEnumerable<T> GetParents<T>(this TreeNode<T> node, bool orderFromRootToCurrentNode = true)
        {
            return node.GetParentNodes(orderFromRootToCurrentNode).Select(n => n.Data);
        }

        public static TreeNode<TOutput> Transform<TInput, TOutput>(this TreeNode<TInput> node, Func<TInput, TOutput> transormationDelegate)
        {
            // The copy starts at the given node even if it has a parent, so only that subtree is
            // mapped.
            var root = new TreeNode<TOutput>(null)
            {
                Data = transormationDelegate(node.Data)
            };

            TransformChildren(node, root, transormationDelegate);

            return root;
        }

        /// <summary>
        /// Depth-first and recursive, so stack depth grows with tree depth. Each AddChild result
        /// becomes the parent for that child's own children, which keeps the source's child order.
        /// </summary>
        private static void TransformChildren<TInput, TOutput>(TreeNode<TInput> node, TreeNode<TOutput> currentNode, Func<TInput, TOutput> transormationDelegate)
        {
            foreach (var child in node.Children)
            {
                var transformedChild = currentNode.AddChild(transormationDelegate(child.Data));
                TransformChildren(child, transformedChild, transormationDelegate);
            }
        }
    }
}
