using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Presentation.ViewModel.Issue;
using ReactiveUI;
using ReactiveUI.XamForms;
using TalreRen.Forms.Control.ImagePicker;
using TalreRen.Forms.View.BrickBreak;
using TalreRen.Forms.View.Comment.Popup;
using TalreRen.Toolkit.XF.Extension;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace TalreRen.Forms.View.Issue.AddEdit {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueEditContentPage {
        public IssueEditContentPage() {
            InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables) {
            base.InitUi(disposables);

            // Switch drops the previous inner stream whenever FocusOnStatusChange changes. When it
            // is false, Never keeps anything from firing, and a load finishing with it true
            // triggers one scroll.
            this.WhenAnyValue(x => x.ViewModel.FocusOnStatusChange)
                .Select(focusOnStatusChange => focusOnStatusChange 
                    ? this.WhenAnyValue(x => x.ViewModel.IsLoading).Where(l => !l).Select(_ => Unit.Default) 
                    : Observable.Never<Unit>())
                .Switch()
                .Subscribe(a => {
                    // Throttle waits until the field list has gone a full second without changes,
                    // so the scroll happens once the layout has settled. Take(1) ends this inner
                    // subscription after that single scroll.
                    ViewModel.IssueFields.ToObservableChangeSet()
                        .Throttle(TimeSpan.FromSeconds(1))
                        .Take(1)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(_ => {
                            // ScrollToPosition.End brings the bottom of the footer buttons into
                            // view, with animation.
                            ScrollView.ScrollToAsync(FooterButtonsContainer, ScrollToPosition.End, true);
                        });
                })
                .DisposeWith(disposables);
        }
    }
}
