/*
 * Declares a reusable Xamarin.Forms view whose code-behind holds bindable properties: a label,
 * read-only and mandatory flags, an item source and template, enabled and disabled card colors,
 * and a frame style. The constructor then loads the paired XAML. Each property is a static
 * BindableProperty paired with a CLR wrapper that reads and writes through GetValue and SetValue,
 * so bindings and direct assignments share one stored value. None registers a default value or a
 * change callback.
 */
namespace TalreRen.Toolkit.XF.Controls.Field
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Xamarin.CommunityToolkit.Converters;
    using Xamarin.CommunityToolkit.Helpers;

    using TalreRen.Toolkit.XF.Converters;
    
    public partial class LinkedCheckboxesEditorContentView : ContentView
    {
        #region - Public Variables and Controls -

        /// <summary>
        /// Registered with TwoWay as its default mode, so a binding that names no mode also writes
        /// changes made in the view back to the source; every property in this class is registered
        /// the same way.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty
            = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Keep the wrapper limited to GetValue and SetValue: bindings set the BindableProperty
        /// directly and skip this setter, so logic added here would not run for bound values.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static readonly BindableProperty FieldLabelProperty
            = BindableProperty.Create(nameof(FieldLabel), typeof(string), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public string FieldLabel
        {
             get { return (string)GetValue(FieldLabelProperty); }
             set { SetValue(FieldLabelProperty, value); }
        }


        /// <summary>
        /// Stored only as a flag; nothing in this class checks it or blocks empty input.
        /// </summary>
        public static readonly BindableProperty IsMandatoryProperty
             = BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public bool IsMandatory
        {
            get { return (bool)GetValue(IsMandatoryProperty); }
            set { SetValue(IsMandatoryProperty, value); }
        }

        /// <summary>
        /// Typed as the non-generic IEnumerable, so any collection (a List, an array, an
        /// ObservableCollection) can be bound; with no change callback registered, this class does
        /// not react when the value is replaced.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty
            = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Holds the DataTemplate for items; this class supplies no fallback when it is null.
        /// </summary>
        public static readonly BindableProperty ItemDataTemplateProperty
            = BindableProperty.Create(nameof(ItemDataTemplate), typeof(DataTemplate), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public DataTemplate ItemDataTemplate
        {
            get { return (DataTemplate)GetValue(ItemDataTemplateProperty); }
            set { SetValue(ItemDataTemplateProperty, value); }
        }

        /// <summary>
        /// Enabled and disabled colors are separate properties, and this class never chooses
        /// between them, so the choice within each pair is left to whatever reads them.
        /// </summary>
        public static readonly BindableProperty EnabledCardViewBackgroundColorProperty
            = BindableProperty.Create(nameof(EnabledCardViewBackgroundColor), typeof(Color), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public Color EnabledCardViewBackgroundColor
        {
            get { return (Color)GetValue(EnabledCardViewBackgroundColorProperty); }
            set { SetValue(EnabledCardViewBackgroundColorProperty, value); }
        }

        public static readonly BindableProperty DisabledCardViewBackgroundColorProperty
            = BindableProperty.Create(nameof(DisabledCardViewBackgroundColor), typeof(Color), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public Color DisabledCardViewBackgroundColor
        {
            get { return (Color)GetValue(DisabledCardViewBackgroundColorProperty); }
            set { SetValue(DisabledCardViewBackgroundColorProperty, value); }
        }

        public static readonly BindableProperty EnabledCardViewBorderColorProperty
            = BindableProperty.Create(nameof(EnabledCardViewBorderColor), typeof(Color), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public Color EnabledCardViewBorderColor
        {
            get { return (Color)GetValue(EnabledCardViewBorderColorProperty); }
            set { SetValue(EnabledCardViewBorderColorProperty, value); }
        }

        public static readonly BindableProperty DisabledCardViewBorderColorProperty
            = BindableProperty.Create(nameof(DisabledCardViewBorderColor), typeof(Color), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public Color DisabledCardViewBorderColor
        {
            get { return (Color)GetValue(DisabledCardViewBorderColorProperty); }
            set { SetValue(DisabledCardViewBorderColorProperty, value); }
        }


        /// <summary>
        /// Typed as Style, so one binding can carry several setters at once.
        /// </summary>
        public static readonly BindableProperty LinkedCheckboxesTypedContainerMaterialFrameStyleProperty
            = BindableProperty.Create(nameof(LinkedCheckboxesTypedContainerMaterialFrameStyle), typeof(Style), typeof(LinkedCheckboxesEditorContentView), defaultBindingMode: BindingMode.TwoWay);

        public Style LinkedCheckboxesTypedContainerMaterialFrameStyle
        {
            get { return (Style)GetValue(LinkedCheckboxesTypedContainerMaterialFrameStyleProperty); }
            set { SetValue(LinkedCheckboxesTypedContainerMaterialFrameStyleProperty, value); }
        }

        #endregion - Public Variables and Controls -

        #region - Constructor -
        public LinkedCheckboxesEditorContentView()
        {
            // Generated from the paired XAML file; it builds the visual tree and wires named
            // elements, so it must run before anything touches them.
            InitializeComponent();
        }
        #endregion - Constructor -
    }
}
