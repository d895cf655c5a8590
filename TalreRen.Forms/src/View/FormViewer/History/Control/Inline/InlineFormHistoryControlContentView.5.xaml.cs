/*
 * Shows a form field's history as two lists, built when the view is activated and rebuilt each
 * time the view model's CheckboxFormFieldValues is replaced with a non-null collection. Items
 * flagged IsCheckboxValue go to ParentValuesCollection as plain icon-and-label rows, minus the
 * first one labelled "Narration". The remaining non-null items go to ValuesCollection as rows with
 * a checkbox bound to each item's state and command. Both item templates are created anew on every
 * emission, and each new cell reads its text colour from the view model when the cell is built.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Autofac;
using FFImageLoading.Svg.Forms;
using Presentation.Contract.AttributeAwares;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>,
        IFormHistoryControlView
    {
        /// <summary>
        /// Position of the "Narration" entry within the filtered parent array, or 0 when there is
        /// none; it is reset on every emission.
        /// </summary>
        private int _storedParentNarration;

        public InlineFormHistoryControlContentView()
        {
            InitializeComponent();

            // The subscription lives only while the view is active and is disposed with the
            // activation scope.
            this.WhenActivated(disposable =>
            {
                // WhenAnyValue emits the current value first and then each change; null
                // collections are ignored.
                this.ViewModel.WhenAnyValue(_ => _.CheckboxFormFieldValues)
                    .Where(_ => _ != null)
                    .Subscribe(checkboxFormFieldValues =>
                    {
                        // Null items pass the first filter and are dropped after the cast. Every
                        // item with IsCheckboxValue set must implement
                        // ICheckboxValueFormFieldHistoryViewModel, or Cast throws while the array
                        // is built.
                        var parentValues = checkboxFormFieldValues
                            .Where(_ => _ == null || _.IsCheckboxValue)
                            .Cast<ICheckboxValueFormFieldHistoryViewModel>().Where(_ => _ != null)
                            .Select(_ => (object) _).ToArray();

                        this._storedParentNarration = 0;
                        // The factory runs once per cell, and each cell's binding context is its
                        // item. nameof(this.ViewModel.Source) is just the path "Source", so it
                        // binds to that property on each item, not on this view's ViewModel.
                        this.ParentValuesCollection.ItemTemplate = new DataTemplate(() =>
                        {
                            var container = new Grid();
                            var imageContainer = new Grid
                            {
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            var image = new SvgCachedImage();
                            var label = new Label
                            {
                                Style = this.Resources["FormFieldHistoryParentContainerLabelStyle"] as Style
                            };
                            label.SetAppThemeColor(Label.TextColorProperty,
                                this.ViewModel.ResolveColor(AsContract.Of<IThemeAttributeAware>()
                                    .And<ITextThemeAttributeAware>()));

                            image.SetBinding(SvgCachedImage.SourceProperty, nameof(this.ViewModel.Source));
                            label.SetBinding(Label.TextProperty,
                                nameof(ICheckboxValueFormFieldHistoryViewModel.FieldLabel));

                            imageContainer.Children.Add(image);
                            // The Grid has no row or column definitions, so every child sits in
                            // the same cell, and children added later are drawn over earlier ones.
                            container.Children.Add(imageContainer);
                            container.Children.Add(label);

                            return container;
                        });

                        // Only the first match is removed. For example, labels [A, Narration, B]
                        // give index 1, so 1 is stored and the list shows [A, B].
                        var index = Array.FindIndex(parentValues,
                            _ => (_ as ICheckboxValueFormFieldHistoryViewModel)?.FieldLabel == "Narration");
                        if (index != -1)
                        {
                            this._storedParentNarration = index;
                            parentValues = parentValues.Where((_, i) => i != index).ToArray();
                        }

                        this.ParentValuesCollection.ItemsSource = parentValues;

                        // These are the complement of the parent list: non-null items whose
                        // IsCheckboxValue is false.
                        var formFieldValues = checkboxFormFieldValues.Where(_ => _ != null && !_.IsCheckboxValue)
                            .ToArray();

                        this.ValuesCollection.ItemTemplate = new DataTemplate(() =>
                        {
                            var container = new Grid();
                            var imageContainer = new Grid
                            {
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            var checkbox = new Presentation.UI.Generic.CheckBoxView();
                            var image = new SvgCachedImage();
                            var label = new Label
                            {
                                Style = this.Resources["FormFieldHistoryParentContainerLabelStyle"] as Style
                            };
                            label.SetAppThemeColor(Label.TextColorProperty,
                                this.ViewModel.ResolveColor(AsContract.Of<IThemeAttributeAware>()
                                    .And<ITextThemeAttributeAware>()));

                            checkbox.Style = this.Resources["FormFieldHistoryValueContainerCheckBoxStyle"] as Style;
                            image.SetBinding(SvgCachedImage.SourceProperty, nameof(this.ViewModel.Source));
                            label.SetBinding(Label.TextProperty,
                                nameof(ICheckboxValueFormFieldHistoryViewModel.FieldLabel));
                            checkbox.SetBinding(Presentation.UI.Generic.CheckBoxView.IsCheckedProperty,
                                nameof(ICheckboxValueFormFieldHistoryViewModel.IsChecked));
                            checkbox.SetBinding(Presentation.UI.Generic.CheckBoxView.CommandProperty,
                                nameof(ICheckboxValueFormFieldHistoryViewModel.ActionCommand));
                            // The checkbox can be toggled only on items whose IsNewChange is true.
                            // Toggling it runs the item's ActionCommand.
                            checkbox.SetBinding(Presentation.UI.Generic.CheckBoxView.IsEnabledProperty,
                                nameof(ICheckboxValueFormFieldHistoryViewModel.IsNewChange));

                            imageContainer.Children.Add(image);
                            container.Children.Add(checkbox);
                            container.Children.Add(imageContainer);
                            container.Children.Add(label);

                            return container;
                        });

                        // The template is assigned before ItemsSource, so the new items are laid
                        // out with the new template.
                        this.ValuesCollection.ItemsSource = formFieldValues;
                    })
                    .DisposeWith(disposable);
            });
        }
        
        /// <summary>
        /// Exposes the view model through IFormHistoryControlView. It returns null until a
        /// ViewModel has been assigned.
        /// </summary>
        public IFormHistoryControlViewModel? GetFormHistoryControlViewModel() => this.ViewModel;
    }
}
