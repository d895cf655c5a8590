/*
 * Declares the bindable properties that image-based field editors share, and nothing else: it
 * builds no layout and holds no logic, so a subclass supplies the visuals, binds them to these
 * values and invokes the stored commands.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    /// <summary>
    /// Field editor showing an image (Source), or its label and icon while there is none, with tap
    /// and long-press commands.
    /// </summary>
    public abstract class BaseImageBasedFieldEditorContentView : ContentView
    {
        /// <summary>
        /// No default value is given, so the label is null until set; like every property here, it
        /// binds one way unless a binding says otherwise.
        /// </summary>
        public static readonly BindableProperty FieldLabelProperty =
            BindableProperty.Create(nameof(FieldLabel), typeof(string), typeof(BaseImageBasedFieldEditorContentView));

        public static readonly BindableProperty FieldLabelIconProperty =
            BindableProperty.Create(nameof(FieldLabelIcon), typeof(FontIcon), typeof(BaseImageBasedFieldEditorContentView));

        /// <summary>
        /// A bool property created without a default starts false, so a field is optional until it
        /// is marked.
        /// </summary>
        public static readonly BindableProperty IsMandatoryProperty =
            BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(BaseImageBasedFieldEditorContentView));

        /// <summary>
        /// Starts false, and nothing in this class acts on it, so any read-only handling lives in
        /// the subclass's layout or in the bound commands.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(BaseImageBasedFieldEditorContentView));

        /// <summary>
        /// Null until set; null is the empty case in which the summary's label and icon take the
        /// image's place.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(BaseImageBasedFieldEditorContentView));

        /// <summary>
        /// Only stored; whatever gesture the subclass attaches must invoke it, pass its parameter
        /// and check CanExecute.
        /// </summary>
        public static readonly BindableProperty OnTapCommandProperty =
            BindableProperty.Create(nameof(OnTapCommand), typeof(ICommand), typeof(BaseImageBasedFieldEditorContentView));

        public static readonly BindableProperty OnLongPressCommandProperty =
            BindableProperty.Create(nameof(OnLongPressCommand), typeof(ICommand), typeof(BaseImageBasedFieldEditorContentView));

        public string FieldLabel
        {
            get => (string)GetValue(FieldLabelProperty);
            set => SetValue(FieldLabelProperty, value);
        }

        public FontIcon FieldLabelIcon
        {
            get => (FontIcon)GetValue(FieldLabelIconProperty);
            set => SetValue(FieldLabelIconProperty, value);
        }

        public bool IsMandatory
        {
            get => (bool)GetValue(IsMandatoryProperty);
            set => SetValue(IsMandatoryProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ICommand OnTapCommand
        {
            get => (ICommand)GetValue(OnTapCommandProperty);
            set => SetValue(OnTapCommandProperty, value);
        }

        public ICommand OnLongPressCommand
        {
            get => (ICommand)GetValue(OnLongPressCommandProperty);
            set => SetValue(OnLongPressCommandProperty, value);
        }
    }
}
