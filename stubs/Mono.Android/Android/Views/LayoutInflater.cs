// Stands in for Android.Views.LayoutInflater: it builds the views of a layout the app ships (see
// Android.Content.Res.Resources for how a layout id finds its Resources/layout/NAME.xml). Each element becomes
// the stand-in view class of its name (Android.Widget first, then any view class of that name), with its
// android:id, text, hint, visibility and enabled; <include layout="@layout/x"/> and <merge> work as on Android.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace _android = "http://schemas.android.com/apk/res/android";

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var layout = Android.Content.Res.Resources.ReadLayout(resource);
            // A merge needs a root here too, but no InflateException is thrown: a null root fails
            // on AddView, and attachToRoot false still attaches the children.
            if (layout.Name.LocalName == "merge")
            {
                foreach (var element in layout.Elements())
                {
                    root.AddView(Create(element));
                }
                return root;
            }
            var view = Create(layout);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            // Here root only decides the attaching; Android also gives the returned view layout
            // parameters made by root from the layout's attributes.
            return view;
        }

        private View Create(XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                var included = Create(Android.Content.Res.Resources.ReadLayout(Android.Content.Res.Resources.GetIdentifierOf((string)element.Attribute("layout"))));
                var includedId = (string)element.Attribute(_android + "id");
                if (includedId != null)
                {
                    included.Id = Android.Content.Res.Resources.GetIdentifierOf(includedId);
                }
                return included;
            }
            var view = (View)Activator.CreateInstance(Android.Content.Res.Resources.FindViewType(element.Name.LocalName), Context);
            var id = (string)element.Attribute(_android + "id");
            if (id != null)
            {
                view.Id = Android.Content.Res.Resources.GetIdentifierOf(id);
            }
            var visibility = (string)element.Attribute(_android + "visibility");
            if (visibility != null)
            {
                view.Visibility = Enum.Parse<ViewStates>(visibility, ignoreCase: true);
            }
            var enabled = (string)element.Attribute(_android + "enabled");
            if (enabled != null)
            {
                view.Enabled = enabled == "true";
            }
            if (view is Android.Widget.TextView textView)
            {
                var text = (string)element.Attribute(_android + "text");
                if (text != null)
                {
                    textView.Text = Context.Resources.ResolveText(text);
                }
                var hint = (string)element.Attribute(_android + "hint");
                if (hint != null)
                {
                    textView.Hint = Context.Resources.ResolveText(hint);
                }
            }
            if (view is ViewGroup group)
            {
                // The requestFocus tags are skipped, so no view takes focus, where Android focuses
                // their parent.
                foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
                {
                    group.AddView(Create(child));
                }
            }
            return view;
        }
    }
}
