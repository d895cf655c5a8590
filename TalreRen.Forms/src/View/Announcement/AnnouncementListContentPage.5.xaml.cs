/*
 * Code-behind for a ReactiveUI-backed Xamarin.Forms page that lists announcements and opens a
 * modal create page. On activation it subscribes to the thrown-exception streams of four
 * view-model commands, and all these subscriptions are disposed on deactivation. List-loading
 * failures go to the view model's UserError handler, while vote and flag failures are only written
 * to the console. The list loads on the page's first appearance only.
 */
using TalreRen.Common.Contract;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Board.Create;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI;
using Xamarin.CommunityToolkit.Extensions;
using AViewModel = Presentation.ViewModel.Announcement.AnnouncementViewModel;
using VViewModel = Presentation.ViewModel.Announcement.AnnouncementListViewModel;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<VViewModel>
    {
        /// <summary>
        /// Set on the first OnAppearing so later appearances skip reloading the list.
        /// </summary>
        private bool IsInitial;

        public AnnouncementListContentPage()
        {
            InitializeComponent();

            // Assigned before WhenActivated and OnAppearing, both of which read it.
            ContentPageModel = new VViewModel();

            this.WhenActivated(d =>
            {
                // Only the message is kept and rewrapped, so the original exception type and stack
                // trace are lost; nothing happens if UserError is null.
                this.WhenAnyObservable(v => v.ContentPageModel.ShowBoardListCommand.ThrownExceptions)
                    .Select(ex => ex.Message)
                    .Subscribe(message => ContentPageModel.UserError?.Invoke(new Exception(message)))
                    .DisposeWith(d);

                this.WhenAnyObservable(v => v.ContentPageModel.HandleUpVoteBoardCommand.ThrownExceptions)
                    .Select(ex => $"{nameof(ContentPageModel.HandleUpVoteBoardCommand)}: {ex.Message}")
                    .Subscribe(message => Console.WriteLine(message))
                    .DisposeWith(d);

                this.WhenAnyObservable(v => v.ContentPageModel.HandleDownVoteBoardCommand.ThrownExceptions)
                    .Select(ex => $"{nameof(ContentPageModel.HandleDownVoteBoardCommand)}: {ex.Message}")
                    .Subscribe(message => Console.WriteLine(message))
                    .DisposeWith(d);

                this.WhenAnyObservable(v => v.ContentPageModel.HandleFlagBoardCommand.ThrownExceptions)
                    .Select(ex => $"{nameof(ContentPageModel.HandleFlagBoardCommand)}: {ex.Message}")
                    .Subscribe(message => Console.WriteLine(message))
                    .DisposeWith(d);
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // The navigation task is discarded, not awaited.
            _ = Xamarin.Forms.Shell.Current.GoToAsync("..");

            // Returning true marks the press handled, so the default back navigation does not also
            // run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (IsInitial)
            {
                return;
            }

            IsInitial = true;

            // Subscribing runs the command; the empty error handler stops a failure being rethrown
            // here, while it still reaches ThrownExceptions above.
            ContentPageModel.ShowBoardListCommand.Execute().Subscribe(_ => { }, _ => { });
        }

        private void OnTapCreateButton(object sender, EventArgs e)
        {
            try
            {
                _ = Xamarin.Forms.Shell.Current.Navigation.PushModalAsync(new CreateContentPage());

            }
            catch (Exception ex)
            {
                // Failures are only logged; the page stays open.
                Console.WriteLine(ex);
            }
        }
    }
}
