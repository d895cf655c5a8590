/*
 * Code-behind for the plan viewer legend view. Once activated with a view model, it binds the view
 * model's list commands to the buttons and mirrors the actions-panel visibility onto the panel
 * stack. A template factory builds legend labels sized by a shared image-size resource.
 */
using System;
using Autofac;
using Presentation;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
    {
        private void BindViewModel(PlanViewerLegendContentView view)
        {
            view.BindCommand(ViewModel, vm => vm.DrawingAdditionListCommand, view => view.BtnDrawingAddition)
                .DisposeWith(ViewDisposables);

            view.BindCommand(ViewModel, vm => vm.DrawingChoiceListCommand, view => view.BtnDrawingChoice)
                .DisposeWith(ViewDisposables);

            view.BindCommand(ViewModel, vm => vm.DrawingChoiceListCommand, view => view.BtnDrawingChoice)
                .DisposeWith(ViewDisposables);

            // WhenAnyValue emits the current value at once, so the panel starts in sync before any
            // later change.
            view.WhenAnyValue(x => x.ViewModel!.IsActionsPanelVisible)
                .BindTo(this, x => x.ActionsPanelStack.IsVisible)
                .DisposeWith(ViewDisposables);
        }

        private DataTemplate CreateLegendLabelTemplate()
        {
            return new DataTemplate(() =>
            {
                const string imageSizeKey = "PlanViewerLegendImageSize";

                object imageSize;
                // The view's own resources are checked first, then the application's, so a local
                // value overrides the global one.
                if (Resources == null || !Resources.TryGetValue(imageSizeKey, out imageSize))
                {
                    imageSize = Application.Current.Resources[imageSizeKey];
                }

                // The cast needs the resource to hold a double; any other type throws at template
                // creation.
                var label = new Label
                {
                    HeightRequest = (double)imageSize,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // "." binds Text to the item itself.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });
        }

        public PlanViewerLegendContentView()
        {
            InitializeComponent();

            this.WhenActivated((view, disposables) =>
            {
                // WhereNotNull skips binding when no view model is set at activation.
                Observable.Return(view.ViewModel)
                    .WhereNotNull()
                    .Subscribe(_ => BindViewModel(this))
                    .DisposeWith(disposables);
            });
        }
    }

}
