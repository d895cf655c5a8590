/*
 * Registers, in the static constructor, the bindable property identifiers for an item view in a
 * form collection. These cover its selection command, title, author, dates, status, thumbnail
 * loader, linked counts, completion and display settings, so XAML bindings and styles can set
 * them. Each registration keeps the default one-way binding mode and uses nameof, so each
 * identifier's name matches its property.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Presentation.ViewModel.Form.Summary;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Form.CollectionItem
{
    public partial class BaseFormCollectionItemContentView
    {
        /// <summary>
        /// Runs once, before the type is first used, so every identifier is assigned before any
        /// instance or binding reads it.
        /// </summary>
        static BaseFormCollectionItemContentView()
        {
            ItemSelectedCommandProperty = BindableProperty.Create(
                nameof(ItemSelectedCommand),
                typeof(ICommand), typeof(BaseFormCollectionItemContentView));

            // The only registration with a default: it is created per instance from the view's
            // binding context, so with nothing bound the command receives the item the view shows.
            ItemSelectedCommandParameterProperty = BindableProperty.Create(
                nameof(ItemSelectedCommandParameter),
                typeof(object), typeof(BaseFormCollectionItemContentView),
                defaultValueCreator: b => b.BindingContext);

            TemplateTitleProperty = BindableProperty.Create(
                nameof(TemplateTitle),
                typeof(string), typeof(BaseFormCollectionItemContentView));

            CreatedByProperty = BindableProperty.Create(
                nameof(CreatedBy),
                typeof(string), typeof(BaseFormCollectionItemContentView));

            // Dates are typed as string, so the bound source formats them.
            CreatedDateProperty = BindableProperty.Create(
                nameof(CreatedDate),
                typeof(string), typeof(BaseFormCollectionItemContentView));

            ReceivedDateProperty = BindableProperty.Create(
                nameof(ReceivedDate),
                typeof(string), typeof(BaseFormCollectionItemContentView));

            StatusLabelTitleProperty = BindableProperty.Create(
                nameof(StatusLabelTitle),
                typeof(string), typeof(BaseFormCollectionItemContentView));

            StatusLabelColorProperty = BindableProperty.Create(
                nameof(StatusLabelColor),
                typeof(Color), typeof(BaseFormCollectionItemContentView));

            // Holds a function returning a stream task rather than an image, so the view starts
            // the load itself.
            ThumbnailAsyncImageLoaderProperty = BindableProperty.Create(
                nameof(ThumbnailAsyncImageLoader),
                typeof(Func<Task<Stream>>), typeof(BaseFormCollectionItemContentView));

            LinkedDocumentCountProperty = BindableProperty.Create(
                nameof(LinkedDocumentCount),
                typeof(int), typeof(BaseFormCollectionItemContentView));

            LinkedItemCountProperty = BindableProperty.Create(
                nameof(LinkedItemCount),
                typeof(int), typeof(BaseFormCollectionItemContentView));

            // Nullable, so an unknown percentage stays distinct from zero.
            PercentageCompleteProperty = BindableProperty.Create(
                nameof(PercentageComplete),
                typeof(double?), typeof(BaseFormCollectionItemContentView));

            PercentageCompleteIsLoadingProperty = BindableProperty.Create(
                nameof(PercentageCompleteIsLoading),
                typeof(bool), typeof(BaseFormCollectionItemContentView));

            FormDisplaySettingsProperty = BindableProperty.Create(
                nameof(FormDisplaySettings),
                typeof(IFormDisplaySettings),
                typeof(BaseFormCollectionItemContentView));
        }
    }
}
