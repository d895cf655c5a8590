using System;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Kinds of text turned into clickable links.
    /// </summary>
    [Flags]
    public enum LinkType
    {
        None = 0,
        Url = 1,
        Email = 2,
        PhoneNumber = 4,
        All = Url | Email | PhoneNumber
    }
}
