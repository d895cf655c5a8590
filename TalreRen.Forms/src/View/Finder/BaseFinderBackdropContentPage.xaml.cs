/*
 * Defines an abstract finder page built on the backdrop page, whose layout comes from its XAML
 * part. Hosts set a title, a result title, a result collection with its item template, and back
 * and add-item commands through bindable properties, so those values can come from bindings.
 * Subclasses must supply an observable that reports whether a search is running.
 */
using TalreRen.Forms.View.Base;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Finder;

public abstract partial class BaseFinderBackdropContentPage : BaseBackdropContentPage
{
    public BaseFinderBackdropContentPage()
    {
        // Builds the elements declared in the page's XAML, so code that uses them must run after
        // this call.
        InitializeComponent();
    }

    #region Properties
    /// <summary>
    /// Each property below is backed by a static BindableProperty that is registered once for the
    /// type; none gives a default, so each reads null until it is set or bound.
    /// </summary>
    public static readonly BindableProperty FinderTitleProperty =
        BindableProperty.Create(nameof(FinderTitle), typeof(string), typeof(BaseFinderBackdropContentPage));

    public string FinderTitle
    {
        get { return (string)GetValue(FinderTitleProperty); }
        set { SetValue(FinderTitleProperty, value); }
    }

    public static readonly BindableProperty BackCommandProperty =
        BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(BaseFinderBackdropContentPage));

    public ICommand BackCommand
    {
        get { return (ICommand)GetValue(BackCommandProperty); }
        set { SetValue(BackCommandProperty, value); }
    }

    public static readonly BindableProperty ResultTitleProperty =
        BindableProperty.Create(nameof(ResultTitle), typeof(string), typeof(BaseFinderBackdropContentPage));

    public string ResultTitle
    {
        get { return (string)GetValue(ResultTitleProperty); }
        set { SetValue(ResultTitleProperty, value); }
    }

    public static readonly BindableProperty ResultsProperty =
        BindableProperty.Create(nameof(Results), typeof(IEnumerable), typeof(BaseFinderBackdropContentPage));

    /// <summary>
    /// The type is non-generic IEnumerable, so any collection can be assigned.
    /// </summary>
    public IEnumerable Results
    {
        get { return (IEnumerable)GetValue(ResultsProperty); }
        set { SetValue(ResultsProperty, value); }
    }

    public static readonly BindableProperty ResultDataTemplateProperty =
        BindableProperty.Create(nameof(ResultDataTemplate), typeof(DataTemplate), typeof(BaseFinderBackdropContentPage));

    public DataTemplate ResultDataTemplate
    {
        get { return (DataTemplate)GetValue(ResultDataTemplateProperty); }
        set { SetValue(ResultDataTemplateProperty, value); }
    }

    /// <summary>
    /// This is not a bindable property and has no setter, so each subclass decides where the true
    /// and false values come from.
    /// </summary>
    public abstract IObservable<bool> SearchInProgress { get; }

    public static readonly BindableProperty AddItemCommandProperty =
        BindableProperty.Create(nameof(AddItemCommand), typeof(ICommand), typeof(BaseFinderBackdropContentPage));

    public ICommand AddItemCommand
    {
        get { return (ICommand)GetValue(AddItemCommandProperty); }
        set { SetValue(AddItemCommandProperty, value); }
    } 
    #endregion
}
