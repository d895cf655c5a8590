/*
 * Exception carrying a message, raised for icons that cannot be found.
 */
using System;

namespace Presentation.Contract.Icon
{
    public class IconNotFoundException : Exception
    {
        public IconNotFoundException(string message) : base(message) { }
    }
}
