namespace TalreRen.Forms.View.Picker;

using System;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

/// <summary>
/// Base <see cref="BaseBackdropContentPage"/> for searching and picking items from a list of results.
/// </summary>
public abstract partial class BaseUnifiedSearchPickerBaseBackdropContentPage : BaseBackdropContentPage
{
    /// <summary>
    /// Registered so the results CollectionView can bind its ItemTemplate to this page by
    /// x:Reference; a plain CLR property would give that binding no change notification, so a
    /// template set after load would not show.
    /// </summary>
    public static readonly BindableProperty ResultDataTemplateProperty = BindableProperty.Create(nameof(ResultDataTemplate), typeof(DataTemplate), typeof(BaseUnifiedSearchPickerBaseBackdropContentPage));

    public BaseUnifiedSearchPickerBaseBackdropContentPage()
    {
        // Must run before any property use, since the XAML bindings to ResultDataTemplate and
        // SearchInProgress resolve against elements it creates.
        InitializeComponent();
    }

    /// <summary>
    /// The template for each result.
    /// </summary>
    /// <remarks>
    /// Use this to set the item template of the results list.
    /// </remarks>
    public DataTemplate ResultDataTemplate
    {
        // Returns null until a subclass sets it, leaving the results list with no item template.
        get => (DataTemplate)GetValue(ResultDataTemplateProperty);
        set => SetValue(ResultDataTemplateProperty, value);
    }

    /// <summary>
    /// Whether the UI indicator that specifies whether the results are currently being refreshed is shown or not.
    /// </summary>
    public abstract IObservable<bool> SearchInProgress { get; }
}
