/*
 * History metadata for link fields. It holds read-only id lists for each target kind (issues,
 * processes, documents) and a list of LinkEvent changes. It also declares the enums for the add or
 * remove action and for the target kind.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface ILinkFieldHistoryMetaData
    {
        global::System.Collections.Generic.IReadOnlyList<String> IssueIds { get; }
        global::System.Collections.Generic.IReadOnlyList<String> ProcessIds { get; }
        global::System.Collections.Generic.IReadOnlyList<String> DocumentIds { get; }
        global::System.Collections.Generic.IReadOnlyList<global::Business.Contract.Model.Common.Field.History.MetaData.LinkEvent> Changes { get; }
    }

    public enum LinkAction
    {
        /// <summary>
        /// In both enums Unknown comes first, so it is 0 and is the value default() gives.
        /// </summary>
        Unknown,

        Add,

        Remove
    }

    public enum LinkType
    {
        Unknown,

        Issue,

        Process,

        Document
    }
}
