/*
 * A content view that exposes a hierarchical list's configuration as bindable properties: a
 * top-level item source, a path string for sub-items, item and sub-item templates or template
 * selectors, and expander indicator images, visibility and size. Every property is backed by a
 * static BindableProperty, and each CLR wrapper only reads or writes through GetValue and
 * SetValue. Values set in markup, by styles or by bindings therefore go through the same property
 * store. The constructor only loads the view's XAML, so the property values are consumed by the
 * markup's bindings rather than by code here.
 */
using TalreRen.Toolkit.XF.Markups;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandableCollectionView : ContentView
    {
        /// <summary>
        /// No default value is given, so an unset source reads back as null, the default for a
        /// reference type.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ExpandableCollectionView));

        /// <summary>
        /// A template and a template selector can both be set for items, and nothing here chooses
        /// between them or checks that they agree.
        /// </summary>
        public static readonly BindableProperty ItemDataTemplateProperty =
            BindableProperty.Create(nameof(ItemDataTemplate), typeof(DataTemplate), typeof(ExpandableCollectionView));

        public static readonly BindableProperty ItemDataTemplateSelectorProperty =
            BindableProperty.Create(nameof(ItemDataTemplateSelector), typeof(DataTemplateSelector), typeof(ExpandableCollectionView));

        /// <summary>
        /// Holds only a path string, with a default of null. This code never resolves it against an
        /// item.
        /// </summary>
        public static readonly BindableProperty SubItemSourcePathProperty =
            BindableProperty.Create(nameof(SubItemSourcePath), typeof(string), typeof(ExpandableCollectionView));

        public static readonly BindableProperty SubItemDataTemplateProperty =
            BindableProperty.Create(nameof(SubItemDataTemplate), typeof(DataTemplate), typeof(ExpandableCollectionView));

        public static readonly BindableProperty SubItemDataTemplateSelectorProperty =
            BindableProperty.Create(nameof(SubItemDataTemplateSelector), typeof(DataTemplateSelector), typeof(ExpandableCollectionView));

        public static readonly BindableProperty ExpandedItemIndicatorImageProperty =
            BindableProperty.Create(nameof(ExpandedItemIndicatorImage), typeof(ImageSource), typeof(ExpandableCollectionView));

        public static readonly BindableProperty CollapsedItemIndicatorImageProperty =
            BindableProperty.Create(nameof(CollapsedItemIndicatorImage), typeof(ImageSource), typeof(ExpandableCollectionView));

        /// <summary>
        /// Defaults to Invisible, so indicator images stay hidden unless a caller opts in, even
        /// when both image properties are set.
        /// </summary>
        public static readonly BindableProperty ExpanderIndicatorVisibilityProperty =
            BindableProperty.Create(nameof(ExpanderIndicatorVisibility), typeof(ExpanderIndicatorVisibility), typeof(ExpandableCollectionView),
                ExpanderIndicatorVisibility.Invisible);

        /// <summary>
        /// The default is written as 30.0 rather than 30 because BindableProperty.Create checks
        /// that the default matches the declared type, and a boxed int would fail that check for a
        /// double property.
        /// </summary>
        public static readonly BindableProperty ExpanderIndicatorSizeProperty =
                    BindableProperty.Create(nameof(ExpanderIndicatorSize), typeof(double), typeof(ExpandableCollectionView),
                        defaultValue: 30.0);

        /// <summary>
        /// SetValue rejects values that are not of the registered type, so the cast in the getter
        /// only meets null or an IEnumerable.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)this.GetValue(ItemsSourceProperty);
            }
            set
            {
                this.SetValue(ItemsSourceProperty, value);
            }
        }

        public DataTemplate ItemDataTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(ItemDataTemplateProperty);
            }
            set
            {
                this.SetValue(ItemDataTemplateProperty, value);
            }
        }

        public DataTemplateSelector ItemDataTemplateSelector
        {
            get
            {
                return (DataTemplateSelector)this.GetValue(ItemDataTemplateSelectorProperty);
            }
            set
            {
                this.SetValue(ItemDataTemplateSelectorProperty, value);
            }
        }

        public string SubItemSourcePath
        {
            get { return (string)this.GetValue(SubItemSourcePathProperty); }
            set { this.SetValue(SubItemSourcePathProperty, value); }
        }

        public DataTemplate SubItemDataTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(SubItemDataTemplateProperty);
            }
            set
            {
                this.SetValue(SubItemDataTemplateProperty, value);
            }
        }

        public DataTemplateSelector SubItemDataTemplateSelector
        {
            get
            {
                return (DataTemplateSelector)this.GetValue(SubItemDataTemplateSelectorProperty);
            }
            set
            {
                this.SetValue(SubItemDataTemplateSelectorProperty, value);
            }
        }

        public ImageSource ExpandedItemIndicatorImage
        {
            get { return (ImageSource)this.GetValue(ExpandedItemIndicatorImageProperty); }
            set { this.SetValue(ExpandedItemIndicatorImageProperty, value); }
        }

        public ImageSource CollapsedItemIndicatorImage
        {
            get { return (ImageSource)this.GetValue(CollapsedItemIndicatorImageProperty); }
            set { this.SetValue(CollapsedItemIndicatorImageProperty, value); }
        }

        public ExpanderIndicatorVisibility ExpanderIndicatorVisibility
        {
            get { return (ExpanderIndicatorVisibility)this.GetValue(ExpanderIndicatorVisibilityProperty); }
            set { this.SetValue(ExpanderIndicatorVisibilityProperty, value); }
        }

        /// <summary>
        /// Unboxed directly as double. This is valid because the property has a non-null double
        /// default.
        /// </summary>
        public double ExpanderIndicatorSize
        {
            get { return (double)this.GetValue(ExpanderIndicatorSizeProperty); }
            set { this.SetValue(ExpanderIndicatorSizeProperty, value); }
        }

        /// <summary>
        /// InitializeComponent loads the matching XAML and must run before any element it defines
        /// is used.
        /// </summary>
        public ExpandableCollectionView()
        {
            InitializeComponent();
        }
    }
}
