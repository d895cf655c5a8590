/*
 * Describes one issue status: title, sort position, color, lifecycle flags for draft, initial,
 * terminal and passed, editing settings and tag sets, and it is equatable so statuses can be
 * compared directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Business.Contract.Model.Issue.Status
{
    public interface IIssueStatus : IEntity, IEquatable<IIssueStatus>
    {
        string Title { get; }
        bool ConditionalEditing { get; }
        int Sort { get; }
        Color Color { get; }
        bool IsDraft { get; }
        bool IsInitial { get; }
        bool IsTerminal { get; }
        bool IsPassed { get; }
        IReadOnlyCollection<string> EditableIssueFieldTags { get; }
        IReadOnlyCollection<string> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
