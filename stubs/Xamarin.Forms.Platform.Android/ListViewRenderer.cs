// Stands in for the renderer Xamarin.Forms' Android platform gives a ListView: the list's effects get its native
// Android list view as their control, as on Android; its children are rendered as any element's. Nothing is drawn.
using Android.Content;
using AListView = Android.Widget.ListView;

namespace Xamarin.Forms.Platform.Android
{
    public class ListViewRenderer : VisualElementRenderer<ListView>
    {
        private readonly AListView _listView;

        public ListViewRenderer(Context context)
            : base(context)
        {
            _listView = new AListView(context);
            AddView(_listView);
        }

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(_listView);
        }
    }
}
