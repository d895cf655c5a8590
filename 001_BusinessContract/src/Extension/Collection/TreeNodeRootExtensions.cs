namespace Common.Collection
{
    /// <summary>
    /// Tells whether a node starts its tree. It lives beside <see cref="TreeNode{T}"/>'s namespace so
    /// every caller that sees the node sees it too.
    /// </summary>
    public static class TreeNodeRootExtensions
    {
        extension<T>(TreeNode<T> node)
        {
            /// <summary>
            /// True when the node has no parent.
            /// </summary>
            public bool IsRoot => node.Parent == null;
        }
    }
}
