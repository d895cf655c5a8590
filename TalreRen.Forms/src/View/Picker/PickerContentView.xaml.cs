/*
 * A Xamarin.Forms picker view whose layout is loaded from XAML and configured through three
 * bindable properties: an item collection, a selection command and an item template. The
 * properties have no change callbacks, so anything that reacts to them must bind to them.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker
{
    public partial class PickerContentView : ContentView
    {
        /// <summary>
        /// Both the default value and the default creator give null, so the view starts with no
        /// items until a source is set or bound.
        /// </summary>
        public static BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                propertyName: nameof(ItemsSource),
                returnType: typeof(System.Collections.IEnumerable),
                declaringType: typeof(PickerContentView),
                defaultValue: default(IEnumerable),
                propertyChanged: null,
                defaultValueCreator: x =>
                {
                    return default(IEnumerable);
                });

        /// <summary>
        /// Defaults to null, and nothing in this class executes the command.
        /// </summary>
        public static BindableProperty SelectValueCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(SelectValueCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(PickerContentView),
                defaultValue: default(ICommand),
                propertyChanged: null,
                defaultValueCreator: x =>
                {
                    return default(ICommand);
                });

        public static BindableProperty ItemDataTemplateProperty =
            BindableProperty.Create(
                propertyName: nameof(ItemDataTemplate),
                returnType: typeof(DataTemplate),
                declaringType: typeof(PickerContentView),
                defaultValue: default(DataTemplate),
                propertyChanged: null,
                defaultValueCreator: x =>
                {
                    // The creator runs per view instance, so each picker gets its own default
                    // template unless one is assigned.
                    return new DataTemplate(() =>
                    {
                        var itemContentView = new PickerOptionItemContentView();
                        // The path resolves to "Text", so each item object needs a Text property
                        // for the option to show a label.
                        itemContentView.SetBinding(PickerOptionItemContentView.TextProperty,
                            nameof(PickerOptionItemContentView.Text));

                        return itemContentView;
                    });
                });

        public PickerContentView()
        {
            // Must run first so the XAML-defined children exist before any bindings resolve.
            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            // Returns null while no source has been set or bound.
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand SelectValueCommand
        {
            get { return (ICommand)GetValue(SelectValueCommandProperty); }
            set { SetValue(SelectValueCommandProperty, value); }
        }

        public DataTemplate ItemDataTemplate
        {
            get { return (DataTemplate)GetValue(ItemDataTemplateProperty); }
            set { SetValue(ItemDataTemplateProperty, value); }
        }
    }
}
