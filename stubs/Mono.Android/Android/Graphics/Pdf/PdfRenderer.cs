// Stands in for Android.Graphics.Pdf.PdfRenderer: there is no PDF renderer here, so opening one fails as it does
// for a file Android can't render.
using System;

namespace Android.Graphics.Pdf
{
    public sealed partial class PdfRenderer : Java.Lang.Object
    {
        public PdfRenderer(Android.OS.ParcelFileDescriptor input)
        {
            // Every call throws, unlike Android, which renders the PDF the descriptor points to,
            // so PageCount and pages are never reached.
            throw new Java.IO.IOException("There is no PDF renderer here.");
        }

        public int PageCount => 0;

        public Page OpenPage(int index) => throw new ArgumentOutOfRangeException(nameof(index));

        public sealed partial class Page : Java.Lang.Object
        {
            private Page()
            {
            }

            public int Width => 0;

            public int Height => 0;

            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
            }

            public void Close()
            {
            }
        }
    }

    public enum PdfRenderMode
    {
        ForDisplay = 1,
        ForPrint = 2
    }
}

namespace Android.Graphics
{
    public partial class Matrix : Java.Lang.Object
    {
    }
}

namespace Java.IO
{
    public partial class IOException : Java.Lang.Exception
    {
        public IOException(string message)
            : base(message)
        {
        }
    }

    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
