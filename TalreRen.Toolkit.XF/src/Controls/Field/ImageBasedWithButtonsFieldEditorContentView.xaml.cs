/*
 * Defines a field editor content view whose layout comes from compiled XAML and which extends the
 * shared image-based field editor base. It adds bindable card colors for the enabled and disabled
 * states, a style for the container frame and a style for the placeholder label. It also exposes
 * two toolbar lists that hand out the children of two stack layouts named in that markup, so
 * callers fill the toolbars by adding views to them.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageBasedWithButtonsFieldEditorContentView : BaseImageBasedFieldEditorContentView
    {
        public ImageBasedWithButtonsFieldEditorContentView()
        {
            // Builds the visual tree from the XAML and assigns its named elements;
            // LeftItemStackLayout and RightItemStackLayout stay unset until this runs, so the
            // toolbar properties rely on it.
            InitializeComponent();
        }

        #region BindableProperties

        /// <summary>
        /// Each bindable property here is registered with OneWay as its default mode, so a binding
        /// declared without a mode pushes values from the source into this view and never writes
        /// back.
        /// </summary>
        public static readonly BindableProperty EnabledCardViewBackgroundColorProperty =
            BindableProperty.Create(nameof(EnabledCardViewBackgroundColor),
                typeof(Color),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DisabledCardViewBackgroundColorProperty =
            BindableProperty.Create(nameof(DisabledCardViewBackgroundColor),
                typeof(Color),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty EnabledCardViewBorderColorProperty =
            BindableProperty.Create(nameof(EnabledCardViewBorderColor),
                typeof(Color),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DisabledCardViewBorderColorProperty =
            BindableProperty.Create(nameof(DisabledCardViewBorderColor),
                typeof(Color),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);


        public static readonly BindableProperty ImageTypedContainerMaterialFrameStyleProperty =
            BindableProperty.Create(
                nameof(ImageTypedContainerMaterialFrameStyle),
                typeof(Style),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty PlaceholderLabelWithIconStyleProperty =
            BindableProperty.Create(nameof(PlaceholderLabelWithIconStyle),
                typeof(Style),
                typeof(ImageBasedWithButtonsFieldEditorContentView),
                null,
                BindingMode.OneWay);

        #endregion

        #region Properties

        /// <summary>
        /// These wrappers pass straight to GetValue and SetValue, so a value set in code, through a
        /// binding or from a style goes into the same bindable property.
        /// </summary>
        public Color EnabledCardViewBackgroundColor
        {
            get { return (Color)GetValue(EnabledCardViewBackgroundColorProperty); }
            set { SetValue(EnabledCardViewBackgroundColorProperty, value); }
        }

        public Color DisabledCardViewBackgroundColor
        {
            get { return (Color)GetValue(DisabledCardViewBackgroundColorProperty); }
            set { SetValue(DisabledCardViewBackgroundColorProperty, value); }
        }

        public Color EnabledCardViewBorderColor
        {
            get { return (Color)GetValue(EnabledCardViewBorderColorProperty); }
            set { SetValue(EnabledCardViewBorderColorProperty, value); }
        }

        public Color DisabledCardViewBorderColor
        {
            get { return (Color)GetValue(DisabledCardViewBorderColorProperty); }
            set { SetValue(DisabledCardViewBorderColorProperty, value); }
        }

        public Style ImageTypedContainerMaterialFrameStyle
        {
            get { return (Style)GetValue(ImageTypedContainerMaterialFrameStyleProperty); }
            set { SetValue(ImageTypedContainerMaterialFrameStyleProperty, value); }
        }

        public Style PlaceholderLabelWithIconStyle
        {
            get { return (Style)GetValue(PlaceholderLabelWithIconStyleProperty); }
            set { SetValue(PlaceholderLabelWithIconStyleProperty, value); }
        }

        /// <summary>
        /// Hands back LeftItemStackLayout.Children itself, so adding or removing views here changes
        /// what the left toolbar shows; RightToolbarViews works the same way for the right side.
        /// </summary>
        public IList<View> LeftToolbarViews { get => LeftItemStackLayout.Children; }
        public IList<View> RightToolbarViews { get => RightItemStackLayout.Children; }
        #endregion
    }
}
