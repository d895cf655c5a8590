// Stands in for ReactiveUI.Fody's ReactiveAttribute; the weaver in ../Weaver does the work.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Marks an auto-property of a ReactiveObject whose setter the weaver turns into
    /// this.RaiseAndSetIfChanged(ref field, value).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
