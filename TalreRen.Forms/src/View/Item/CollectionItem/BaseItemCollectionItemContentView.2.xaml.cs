/*
 * Registers every bindable property of an item card view in one static constructor, so each field
 * exists before any instance is created or bound. None of these registrations has a change
 * callback or validation, and all use the default one-way binding mode. Values set from XAML or
 * bindings are only stored here; any reaction to them has to come from elsewhere. Where no default
 * is given, reference and nullable types start as null, and value types start at their type's
 * default.
 */
using System;

using Presentation.ViewModel.Item.Summary;

using System.IO;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Item.CollectionItem
{
    public partial class BaseItemCollectionItemContentView : ContentView
    {
        static BaseItemCollectionItemContentView()
        {
            // The explicit null propertyChanged means that swapping the command does not notify
            // the view.
            ItemSelectedCommandProperty =
                BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(BaseItemCollectionItemContentView), null, propertyChanged: null);

            // When no parameter is set, the defaultValueCreator returns the view's own
            // BindingContext. A selected card therefore passes its bound item to the command.
            ItemSelectedCommandParameterProperty =
                BindableProperty.Create(nameof(ItemSelectedCommandParameter), typeof(object), typeof(BaseItemCollectionItemContentView), null, defaultValueCreator: b => b.BindingContext);
            ClientIdProperty = BindableProperty.Create(
                nameof(ClientId),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));

            StatusLabelTitleProperty = BindableProperty.Create(
                nameof(StatusLabelTitle),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            StatusLabelSubtitleProperty = BindableProperty.Create(
                nameof(StatusLabelSubtitle),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            // Without a default, Color starts as default(Color) rather than null, because
            // Xamarin.Forms fills value-type defaults itself.
            StatusLabelColorProperty = BindableProperty.Create(
                nameof(StatusLabelColor),
                typeof(Color),
                typeof(BaseItemCollectionItemContentView));
            DrawingTitleProperty = BindableProperty.Create(
                nameof(DrawingTitle),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            LocationTitleProperty = BindableProperty.Create(
                nameof(LocationTitle),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            CreatedByProperty = BindableProperty.Create(
                nameof(CreatedBy),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            // The creation and received dates are typed as string, so any date formatting must
            // happen before binding.
            CreatedDateProperty = BindableProperty.Create(
                nameof(CreatedDate),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            ReceivedDateProperty = BindableProperty.Create(
                nameof(ReceivedDate),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));

            TitleProperty = BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            SubtitleProperty = BindableProperty.Create(
                nameof(Subtitle),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            LabelProperty = BindableProperty.Create(
                nameof(Label),
                typeof(string),
                typeof(BaseItemCollectionItemContentView));
            // The delegate is stored rather than a Stream, so the thumbnail is fetched only when
            // something invokes it, and a new stream can be produced on each call.
            ThumbnailAsyncImageLoaderProperty =
                BindableProperty.Create(nameof(ThumbnailAsyncImageLoader), typeof(Func<Task<Stream>>), typeof(BaseItemCollectionItemContentView));
            // Both link counts are int and start at 0 when unset.
            LinkedDocumentCountProperty = BindableProperty.Create(
                nameof(LinkedDocumentCount),
                typeof(int),
                typeof(BaseItemCollectionItemContentView));
            LinkedItemCountProperty = BindableProperty.Create(
                nameof(LinkedItemCount),
                typeof(int),
                typeof(BaseItemCollectionItemContentView));
            // Nullable double, so an unset or unknown value (null) is kept apart from a real 0
            // percent.
            PercentageCompleteProperty = BindableProperty.Create(
                nameof(PercentageComplete),
                typeof(double?),
                typeof(BaseItemCollectionItemContentView));
            // Plain bool, starting false, so a card shows no loading state until a binding sets
            // it.
            PercentageCompleteIsLoadingProperty = BindableProperty.Create(
                nameof(PercentageCompleteIsLoading),
                typeof(bool),
                typeof(BaseItemCollectionItemContentView));
            ItemDisplaySettingsProperty = BindableProperty.Create(
                nameof(ItemDisplaySettings),
                typeof(IItemDisplaySettings),
                typeof(BaseItemCollectionItemContentView));
            CardBackgroundColorProperty = BindableProperty.Create(
                nameof(CardBackgroundColor),
                typeof(Color),
                typeof(BaseItemCollectionItemContentView));
        }
    }
}
