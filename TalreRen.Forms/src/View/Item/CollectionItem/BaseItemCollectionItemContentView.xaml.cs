/*
 * A reusable card for one entry in an item collection holds display values (titles, status text
 * and colour, dates, counts, completion progress, a thumbnail source and a selection command) as
 * bindable properties. A containing page or template sets them, all declared OneWay, so changes
 * flow from the bound source into the card and nothing is written back. Each value pairs a static
 * BindableProperty field with a CLR property that reads and writes through GetValue and SetValue,
 * so a binding and direct assignment share one stored value. The constructor only loads the
 * compiled XAML layout; the class adds no other logic.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Presentation.ViewModel.Item.Summary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Item.CollectionItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseItemCollectionItemContentView : ContentView
    {
        #region bindable properties

        /// <summary>
        /// OneWay, like the other properties. A command that the source replaces after binding
        /// still reaches the card.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
            nameof(ItemSelectedCommand), typeof(ICommand), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// OneWay: later source changes reach the card, such as a title or status the row's view
        /// model sets once it is activated.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandParameterProperty = BindableProperty.Create(
            nameof(ItemSelectedCommandParameter), typeof(object), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// Every property below follows the same pattern: a null default and OneWay mode. A card
        /// that has not been bound yet reports null for its string properties until the source
        /// supplies a value.
        /// </summary>
        public static readonly BindableProperty ClientIdProperty = BindableProperty.Create(nameof(ClientId),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty StatusLabelTitleProperty = BindableProperty.Create(
            nameof(StatusLabelTitle), typeof(string), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        public static readonly BindableProperty StatusLabelSubtitleProperty = BindableProperty.Create(
            nameof(StatusLabelSubtitle), typeof(string), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// Color is a value type, so Xamarin.Forms replaces the null default with default(Color)
        /// rather than storing null. The cast in the getter therefore always has a struct to unbox.
        /// </summary>
        public static readonly BindableProperty StatusLabelColorProperty = BindableProperty.Create(
            nameof(StatusLabelColor), typeof(Color), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        public static readonly BindableProperty DrawingTitleProperty = BindableProperty.Create(nameof(DrawingTitle),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty LocationTitleProperty = BindableProperty.Create(nameof(LocationTitle),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty CreatedByProperty = BindableProperty.Create(nameof(CreatedBy),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty CreatedDateProperty = BindableProperty.Create(nameof(CreatedDate),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty ReceivedDateProperty = BindableProperty.Create(nameof(ReceivedDate),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
            typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(nameof(Subtitle),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label),
            typeof(string), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        /// <summary>
        /// Stores a factory rather than a stream. Nothing is fetched until something invokes the
        /// delegate, and each invocation can produce a fresh Task&lt;Stream&gt;. Setting a new
        /// delegate does not itself start any loading.
        /// </summary>
        public static readonly BindableProperty ThumbnailAsyncImageLoaderProperty = BindableProperty.Create(
            nameof(ThumbnailAsyncImageLoader), typeof(Func<Task<Stream>>), typeof(BaseItemCollectionItemContentView),
            null, BindingMode.OneWay);

        /// <summary>
        /// The null default becomes 0 for this int property, so an unbound card reads a count of 0
        /// rather than failing the (int) cast in the getter.
        /// </summary>
        public static readonly BindableProperty LinkedDocumentCountProperty = BindableProperty.Create(
            nameof(LinkedDocumentCount), typeof(int), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        public static readonly BindableProperty LinkedItemCountProperty = BindableProperty.Create(
            nameof(LinkedItemCount), typeof(int), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// Nullable, so the property keeps a real null default. A source can report no completion
        /// figure at all, which stays distinct from 0.0.
        /// </summary>
        public static readonly BindableProperty PercentageCompleteProperty = BindableProperty.Create(
            nameof(PercentageComplete), typeof(double?), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// The null default becomes false for this bool property. It is separate from
        /// PercentageComplete, so a loading state can coexist with a previous or null percentage.
        /// </summary>
        public static readonly BindableProperty PercentageCompleteIsLoadingProperty = BindableProperty.Create(
            nameof(PercentageCompleteIsLoading), typeof(bool), typeof(BaseItemCollectionItemContentView), null,
            BindingMode.OneWay);

        /// <summary>
        /// OneWay like the rest. Swapping the settings object on the source after binding reaches
        /// an existing card.
        /// </summary>
        public static readonly BindableProperty ItemDisplaySettingsProperty = BindableProperty.Create(
            nameof(ItemDisplaySettings), typeof(IItemDisplaySettings),
            typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        /// <summary>
        /// Like StatusLabelColor, this takes default(Color) when unset rather than null.
        /// </summary>
        public static readonly BindableProperty CardBackgroundColorProperty = BindableProperty.Create(
            nameof(CardBackgroundColor), typeof(Color), typeof(BaseItemCollectionItemContentView), null, BindingMode.OneWay);

        #endregion
        
        public BaseItemCollectionItemContentView()
        {
            // Builds the child elements declared in the XAML. With XamlCompilation set to Compile,
            // the layout comes from compiled XAML instead of being parsed at runtime. Named
            // elements exist only after this call returns.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Assigning through this setter stores a local value. In Xamarin.Forms, SetValue clears an
        /// existing OneWay binding on the same property, so later source changes would no longer
        /// reach the card.
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get => (ICommand) this.GetValue(ItemSelectedCommandProperty);
            set => this.SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>
        /// Typed as object, so the getter returns the stored value with no cast and any parameter
        /// type the command expects can be passed through.
        /// </summary>
        public object ItemSelectedCommandParameter
        {
            get => this.GetValue(ItemSelectedCommandParameterProperty);
            set => this.SetValue(ItemSelectedCommandParameterProperty, value);
        }

        public string ClientId
        {
            get => (string) this.GetValue(ClientIdProperty);
            set => this.SetValue(ClientIdProperty, value);
        }

        public string DrawingTitle
        {
            get => (string) this.GetValue(DrawingTitleProperty);
            set => this.SetValue(DrawingTitleProperty, value);
        }

        public string LocationTitle
        {
            get => (string) this.GetValue(LocationTitleProperty);
            set => this.SetValue(LocationTitleProperty, value);
        }

        public string CreatedBy
        {
            get => (string) this.GetValue(CreatedByProperty);
            set => this.SetValue(CreatedByProperty, value);
        }

        public string CreatedDate
        {
            get => (string) this.GetValue(CreatedDateProperty);
            set => this.SetValue(CreatedDateProperty, value);
        }

        public string ReceivedDate
        {
            get => (string) this.GetValue(ReceivedDateProperty);
            set => this.SetValue(ReceivedDateProperty, value);
        }

        /// <summary>
        /// Returns null until a loader is bound or assigned. Callers that invoke the delegate must
        /// check for null first.
        /// </summary>
        public Func<Task<Stream>> ThumbnailAsyncImageLoader
        {
            get => (Func<Task<Stream>>) this.GetValue(ThumbnailAsyncImageLoaderProperty);
            set => this.SetValue(ThumbnailAsyncImageLoaderProperty, value);
        }

        public string Title
        {
            get => (string) this.GetValue(TitleProperty);
            set => this.SetValue(TitleProperty, value);
        }

        public string Subtitle
        {
            get => (string) this.GetValue(SubtitleProperty);
            set => this.SetValue(SubtitleProperty, value);
        }

        public string Label
        {
            get => (string) this.GetValue(LabelProperty);
            set => this.SetValue(LabelProperty, value);
        }

        public string StatusLabelTitle
        {
            get => (string) this.GetValue(StatusLabelTitleProperty);
            set => this.SetValue(StatusLabelTitleProperty, value);
        }

        public string StatusLabelSubtitle
        {
            get => (string) this.GetValue(StatusLabelSubtitleProperty);
            set => this.SetValue(StatusLabelSubtitleProperty, value);
        }

        /// <summary>
        /// Unboxes the stored Color; because of the value-type default this never sees null.
        /// </summary>
        public Color StatusLabelColor
        {
            get => (Color) this.GetValue(StatusLabelColorProperty);
            set => this.SetValue(StatusLabelColorProperty, value);
        }

        /// <summary>
        /// Reads 0 when nothing has been bound, because of the int default substitution on the
        /// property declaration.
        /// </summary>
        public int LinkedDocumentCount
        {
            get => (int) this.GetValue(LinkedDocumentCountProperty);
            set => this.SetValue(LinkedDocumentCountProperty, value);
        }

        /// <summary>
        /// Same as LinkedDocumentCount: an unbound card reads 0 linked items.
        /// </summary>
        public int LinkedItemCount
        {
            get => (int) this.GetValue(LinkedItemCountProperty);
            set => this.SetValue(LinkedItemCountProperty, value);
        }

        /// <summary>
        /// The nullable cast lets null pass through unchanged. For example, a source that sets
        /// null, then 42.5, yields null and then 42.5 here.
        /// </summary>
        public double? PercentageComplete
        {
            get => (double?) this.GetValue(PercentageCompleteProperty);
            set => this.SetValue(PercentageCompleteProperty, value);
        }

        /// <summary>
        /// Reads false until bound, because the bool property takes false in place of its null
        /// default.
        /// </summary>
        public bool PercentageCompleteIsLoading
        {
            get => (bool) this.GetValue(PercentageCompleteIsLoadingProperty);
            set => this.SetValue(PercentageCompleteIsLoadingProperty, value);
        }

        /// <summary>
        /// Held as an interface reference. Replacing the object on the source replaces it here, but
        /// changes made inside the same instance raise no property change on this card.
        /// </summary>
        public IItemDisplaySettings ItemDisplaySettings
        {
            get => (IItemDisplaySettings) this.GetValue(ItemDisplaySettingsProperty);
            set => this.SetValue(ItemDisplaySettingsProperty, value);
        }

        /// <summary>
        /// Returns the default Color when no background has been bound or assigned.
        /// </summary>
        public Color CardBackgroundColor
        {
            get => (Color) this.GetValue(CardBackgroundColorProperty);
            set => this.SetValue(CardBackgroundColorProperty, value);
        }
    }
}
