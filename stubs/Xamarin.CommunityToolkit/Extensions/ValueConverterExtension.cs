// Stands in for Xamarin.CommunityToolkit's ValueConverterExtension and MultiValueConverterExtension:
// converters that XAML can also use as markup extensions.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Extensions.Internals
{
    /// <summary>
    /// A converter written as <c>{xct:SomeConverter}</c> in XAML gives itself.
    /// </summary>
    public abstract class ValueConverterExtension : BindableObject, IMarkupExtension<IValueConverter>
    {
        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => (IValueConverter)this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>
    /// A multi-value converter written as <c>{xct:SomeConverter}</c> in XAML gives itself.
    /// </summary>
    public abstract class MultiValueConverterExtension : BindableObject, IMarkupExtension<IMultiValueConverter>
    {
        public IMultiValueConverter ProvideValue(IServiceProvider serviceProvider) => (IMultiValueConverter)this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
