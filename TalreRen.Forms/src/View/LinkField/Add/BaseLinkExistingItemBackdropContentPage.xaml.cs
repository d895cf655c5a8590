/*
 * Abstract Xamarin.Forms backdrop page for linking existing items: it exposes the result list,
 * item templates and select, deselect and link commands as bindable properties, and adds a command
 * that expands or collapses the bottom sheet. A subclass can defer loading the XAML by passing
 * false to the constructor and calling InitComponent itself.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.LinkField.Add
{
    public abstract partial class BaseLinkExistingItemBackdropContentPage : BaseBackdropContentPage
    {
        /// <summary>
        /// Each subclass supplies its own stream of search-progress flags.
        /// </summary>
        public abstract IObservable<bool> SearchInProgress { get; }

        public BaseLinkExistingItemBackdropContentPage(bool initializeComponent = true)
        {
            // The lambda reads BottomSheetView only when the command runs, so creating it before
            // InitializeComponent is fine as long as it isn't executed earlier.
            ToggleBottomSheetCommand = new Command(() =>
            {
                BottomSheetView.IsExpanded = !BottomSheetView.IsExpanded;
            });
            // With false, the XAML is not loaded here and the subclass must call InitComponent.
            if (initializeComponent)
            {
                InitializeComponent();
            }
        }

        /// <summary>
        /// These wrappers go through GetValue and SetValue, so bindings and styles can set them.
        /// </summary>
        public DataTemplate ResultDataTemplate
        {
            get => (DataTemplate)GetValue(ResultDataTemplateProperty);
            set => SetValue(ResultDataTemplateProperty, value);
        }
        
        public DataTemplate SelectedItemDataTemplate
        {
            get => (DataTemplate)GetValue(SelectedItemDataTemplateProperty);
            set => SetValue(SelectedItemDataTemplateProperty, value);
        }
        
        public IEnumerable ResultSource
        {
            get => (IEnumerable)GetValue(ResultSourceProperty);
            set => SetValue(ResultSourceProperty, value);
        }
        
        public ICommand SelectAllItemCommand
        {
            get => (ICommand)GetValue(SelectAllItemCommandProperty);
            set => SetValue(SelectAllItemCommandProperty, value);
        }
        
        public ICommand DeselectAllItemCommand
        {
            get => (ICommand)GetValue(DeselectAllItemCommandProperty);
            set => SetValue(DeselectAllItemCommandProperty, value);
        }
        
        public ICommand LinkNewItemCommand
        {
            get => (ICommand)GetValue(LinkNewItemCommandProperty);
            set => SetValue(LinkNewItemCommandProperty, value);
        }

        public ICommand ToggleBottomSheetCommand { get; }
        
        /// <summary>
        /// Lets subclasses that passed false to the constructor load the XAML once their own setup
        /// is done.
        /// </summary>
        protected void InitComponent()
        {
            InitializeComponent();
        }
    }
}
