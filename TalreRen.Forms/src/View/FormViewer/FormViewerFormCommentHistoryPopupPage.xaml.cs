/*
 * Shows a popup listing comment history and, whenever the view model emits a selected comment,
 * scrolls the list to it and briefly highlights it. The subscription lives in the disposables
 * passed to InitUi.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.FormViewer;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Behaviors;

namespace TalreRen.Forms.View.FormViewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormViewerFormCommentHistoryPopupPage : BasePopupPage<FormViewerFormCommentHistoryViewModel>
    {
        public FormViewerFormCommentHistoryPopupPage()
        {
            InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);
            // WhenAnyObservable follows ViewModel replacement, switching to the new view model's
            // stream.
            this.WhenAnyObservable(x => x.ViewModel.SelectedCommentObservable)
                .Subscribe(selectedComment =>
                {
                    // A null emission leaves the list's scroll position and selection unchanged.
                    if (selectedComment == null)
                    {
                        return;
                    }

                    CollectionView.ScrollTo(selectedComment, position: ScrollToPosition.MakeVisible, animate: true);

                    // Setting SelectedItem gives the visual highlight.
                    CollectionView.SelectedItem = selectedComment;

                    // Interval with Take(1) acts as a one-shot timer, clearing the highlight on
                    // the main thread after the resource-defined duration.
                    Observable.Interval(Application.Current.FromResources<TimeSpan>("CollectionViewItemSelectionDuration"))
                        .Take(1)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(onNext: _ => { CollectionView.SelectedItem = null; });
                })
                .DisposeWith(disposables);
        }
    }
}
