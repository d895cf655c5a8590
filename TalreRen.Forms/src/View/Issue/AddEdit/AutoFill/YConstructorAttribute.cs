using System;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    /// <summary>
    /// Marks a page whose constructor is picked out by name; nothing reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class YConstructorAttribute : Attribute {
    }
}
