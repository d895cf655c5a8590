/*
 * Shows a user's display name, image stream and initial as properties that follow the user's own,
 * but only while the view model is active. The bindings are made in each activation and disposed
 * with it, so between activations the properties keep their last values. All values are set on the
 * main thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Http.Contract;
using Common.Reactive.Contract.Provider;
using Humanizer;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI.Fody.Helpers;
using Common.Extension;
using ReactiveUI;

namespace Presentation.ViewModel.User
{
    public class UserSummaryViewModel : ActivableBaseViewModel
    {
        private readonly IUser _user;

        [Reactive]
        public Func<Stream> ImageStreamProvider { get; private set; }

        [Reactive]
        public string DisplayName { get; private set; }

        [Reactive]
        public string Initial { get; private set; }

        public UserSummaryViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, IUser user)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            user.AssertNotNull(nameof(user));

            _user = user;
        }

        internal IUser User => _user;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base call is what runs OnFirstActivation on the first activation.
            base.WhenActivated(disposables);

            _ = this.WhenAnyValue(x => x._user.DisplayName)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.DisplayName)
                .DisposeWith(disposables);
            // The initial is empty when the user has an image or no name. Otherwise it is the
            // first character of the name, so a view shows either the image or the letter.
            _ = this.WhenAnyValue(x => x._user.ImageStream, x => x._user.DisplayName, (a, b) => new { ImageStream = a, DisplayName = b })
                .Select(x =>
                {
                    if (x.ImageStream != null || string.IsNullOrEmpty(x.DisplayName))
                        return string.Empty;
                    return x.DisplayName.First().ToString();
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Initial)
                .DisposeWith(disposables);
            // The user's ImageStream is passed on as a Func<Stream>, so no stream is opened here;
            // the view calls it when it needs one.
            _ = this.WhenAnyValue(x => x._user.ImageStream)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ImageStreamProvider)
                .DisposeWith(disposables);
        }
    }
}
