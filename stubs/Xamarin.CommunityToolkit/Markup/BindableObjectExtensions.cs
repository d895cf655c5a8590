// Stands in for Xamarin.CommunityToolkit.Markup's fluent binding helper: Bind sets a binding on
// the object and hands the object back.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class BindableObjectExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".", IValueConverter converter = null)
            where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path, converter: converter));
            return bindable;
        }
    }
}
