/*
 * Builds, in code, the view for one group of a grouped list: a header with the group key's icon
 * and title, above a wrapping row of the group's items, each made by a nested item template that
 * holds the page reference.
 */
using ApplicationService.Contract.Media;
using Autofac;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    public partial class PdfEditorServiceContentPage : BaseContentPage<PdfEditorServiceViewModel>, IPdfEditorService
    {
        private sealed partial class GroupTemplate
        {
            internal object LoadDataTemplate()
            {
                var iconConverter = new IFontBasedIconToFontIconConverter();

                var header = new LabelWithIcon();
                // The converter is used as a markup extension, so ProvideValue unwraps it into the
                // IValueConverter that Binding expects.
                header.SetBinding(LabelWithIcon.IconProperty, new Binding("Key.Icon", converter: ((IMarkupExtension<IValueConverter>)iconConverter).ProvideValue(null)));
                header.SetBinding(LabelWithIcon.TextProperty, new Binding("Key.Title"));
                header.SetValue(LabelWithIcon.IconSizeProperty, 20d);

                var items = new FlexLayout
                {
                    Direction = FlexDirection.Row,
                    Wrap = FlexWrap.Wrap,
                    AlignItems = FlexAlignItems.Start,
                    AlignContent = FlexAlignContent.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                // Binding to "." makes the group object itself the items source, so each group
                // must be enumerable.
                items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("."));

                var itemTemplate = new ItemTemplate { root = root };
                // DataTemplate calls this loader once per item, so each item gets a fresh view.
                BindableLayout.SetItemTemplate(items, new DataTemplate(itemTemplate.LoadDataTemplate));

                var layout = new StackLayout();
                layout.Children.Add(header);
                layout.Children.Add(items);
                return layout;
            }

            internal sealed partial class ItemTemplate
            {
                /// <summary>
                /// Copied from the group template's root before any item view is built.
                /// </summary>
                internal PdfEditorServiceContentPage root;
            }
        }
    }
}
