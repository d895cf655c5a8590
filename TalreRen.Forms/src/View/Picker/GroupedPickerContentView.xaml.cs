/*
 * Hosts a picker's content and exposes three bindable properties: an item sequence, a command and
 * a per-item data template. Each property wrapper reads and writes its static BindableProperty, so
 * values can come from bindings or styles. If no template is set, a default one builds a
 * PickerOptionItemContentView whose text binds to each item's "Text" member.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker;

public partial class GroupedPickerContentView : ContentView
{
    public GroupedPickerContentView()
    {
        InitializeComponent();
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public ICommand SelectValueCommand
    {
        get => (ICommand)GetValue(SelectValueCommandProperty);
        set => SetValue(SelectValueCommandProperty, value);
    }

    public DataTemplate ItemDataTemplate
    {
        get => (DataTemplate)GetValue(ItemDataTemplateProperty);
        set => SetValue(ItemDataTemplateProperty, value);
    }

    public static BindableProperty ItemsSourceProperty =
        BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(GroupedPickerContentView));

    public static BindableProperty SelectValueCommandProperty =
        BindableProperty.Create("SelectValueCommand", typeof(ICommand), typeof(GroupedPickerContentView));

    public static BindableProperty ItemDataTemplateProperty =
        BindableProperty.Create("ItemDataTemplate", typeof(DataTemplate), typeof(GroupedPickerContentView),
            defaultValueCreator: _ => new DataTemplate(() =>
            {
                var view = new PickerOptionItemContentView();

                // The path is resolved against each item as BindingContext; an item without a
                // public Text property leaves the text unset.
                view.SetBinding(PickerOptionItemContentView.TextProperty, "Text");
                return view;
            }));
}
