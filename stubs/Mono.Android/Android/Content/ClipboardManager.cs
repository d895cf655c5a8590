// Stands in for Android's clipboard (ClipboardManager, ClipData, ClipDescription): one clip, kept for the whole app.
using System.Collections.Generic;

namespace Android.Content
{
    public partial class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }

        public bool HasPrimaryClip => PrimaryClip != null;

        public ClipDescription PrimaryClipDescription => PrimaryClip?.Description;
    }

    public partial class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new List<Item>();

        public ClipData(ClipDescription description, Item item)
        {
            Description = description;
            _items.Add(item);
        }

        public ClipDescription Description { get; }

        public int ItemCount => _items.Count;

        public Item GetItemAt(int index) => _items[index];

        public static ClipData NewPlainText(string label, string text) =>
            new ClipData(new ClipDescription(label, new[] { ClipDescription.MimetypeTextPlain }), new Item(text));

        public partial class Item : Java.Lang.Object
        {
            public Item(string text)
            {
                Text = text;
            }

            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public string Text { get; }

            public Android.Net.Uri Uri { get; }
        }
    }

    public partial class ClipDescription : Java.Lang.Object
    {
        public const string MimetypeTextPlain = "text/plain";

        private readonly string[] _mimeTypes;

        public ClipDescription(string label, string[] mimeTypes)
        {
            Label = label;
            _mimeTypes = mimeTypes;
        }

        public string Label { get; }

        public bool HasMimeType(string mimeType) => System.Array.IndexOf(_mimeTypes, mimeType) >= 0;
    }

    /// <summary>
    /// Stands in for Android.Content.ContentResolver: there are no content providers here, so a query finds nothing.
    /// </summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;

        /// <summary>
        /// The URI's path is opened as a local file whatever its scheme, while Android asks the
        /// URI's content provider.
        /// </summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri) => System.IO.File.OpenRead(uri.Path);

        public System.IO.Stream OpenOutputStream(Android.Net.Uri uri) => System.IO.File.Create(uri.Path);

        public string GetType(Android.Net.Uri uri) => null;
    }
}

namespace Android.Database
{
    /// <summary>
    /// Stands in for Android.Database.ICursor: the rows a content query gives.
    /// </summary>
    public partial interface ICursor : System.IDisposable
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);
    }
}

namespace Android.Provider
{
    public static partial class OpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }
}
