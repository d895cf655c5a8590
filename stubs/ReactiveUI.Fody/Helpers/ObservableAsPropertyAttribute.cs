// Stands in for ReactiveUI.Fody's ObservableAsPropertyAttribute; the weaver in ../Weaver does the work.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Marks a read-only property of a ReactiveObject whose getter the weaver turns into a read of
    /// the ObservableAsPropertyHelper that <see cref="ObservableAsPropertyExtensions.ToPropertyEx"/>
    /// stores in the field named '$' + property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ObservableAsPropertyAttribute : Attribute
    {
    }
}
