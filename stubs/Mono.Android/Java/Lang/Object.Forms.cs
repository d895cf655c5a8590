// Stands in for Java.Lang.Object (the Forms platform's pieces): disposing runs Dispose(bool), which views override.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
