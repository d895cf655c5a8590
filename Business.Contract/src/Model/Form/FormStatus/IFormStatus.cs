/*
 * Form status entity with flags for draft, initial, passed and terminal states and for conditional
 * editing. It also has a color, sort order, tags and a set of editable form field tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Business.Contract.Model.Form.FormStatus
{
    /// <summary>
    /// Extending IEquatable&lt;IFormStatus&gt; means EqualityComparer&lt;IFormStatus&gt;.Default,
    /// and so dictionaries and sets, use each implementation's own Equals.
    /// </summary>
    public interface IFormStatus : IEntity, IEquatable<IFormStatus>
    {
        Boolean ConditionalEditing { get; }
        Boolean IsDraft { get; }
        Boolean IsInitial { get; }
        Boolean IsPassed { get; }
        Boolean IsTerminal { get; }
        Color Color { get; }
        Int32 Sort { get; }
        IReadOnlyCollection<String> EditableFormFieldTags { get; }
        IReadOnlyCollection<String> Tags { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
