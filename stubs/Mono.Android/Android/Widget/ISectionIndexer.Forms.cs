// Stands in for Android.Widget.ISectionIndexer (the sections of a list, for its fast scroller, and where they start)
// and the fast-scroll settings of Android.Widget.ListView, kept.
namespace Android.Widget
{
    public partial interface ISectionIndexer
    {
        int GetPositionForSection(int sectionIndex);

        int GetSectionForPosition(int position);

        Java.Lang.Object[] GetSections();
    }

    public partial class ListView
    {
        public bool FastScrollEnabled { get; set; }

        public bool FastScrollAlwaysVisible { get; set; }
    }
}
