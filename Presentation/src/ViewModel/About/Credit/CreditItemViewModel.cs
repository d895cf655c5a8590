/*
 * Wraps one library credit so a view can bind to its title, project link, version and license
 * fields. Each property reads straight through to the wrapped credit on every access, so the view
 * model holds no copy of the values.
 */
using Presentation.Contract.Provider;
using Common.Contract.Logger;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.About.Credit
{
    public class CreditItemViewModel : ActivableBaseViewModel
    {
        private readonly ILibraryCredit _libraryCredit;

        public CreditItemViewModel(ILogger logger,
            global::Common.Reactive.Contract.Provider.ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILibraryCredit libraryCredit) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // The credit is checked before it is stored because every getter below dereferences it
            // with no null check of its own.
            global::Common.Extension.ArgumentHelperExtensions.AssertNotNull(libraryCredit, nameof(libraryCredit));
            _libraryCredit = libraryCredit;
        }

        public string Title => _libraryCredit.Title;
        public string ProjectUrl => _libraryCredit.ProjectUrl;
        public string Description => _libraryCredit.Description;
        public string Version => _libraryCredit.Version;
        public string LicenseUrl => _libraryCredit.LicenseUrl;
        public string LicenseType => _libraryCredit.LicenseType;
        public string LicenseText => _libraryCredit.LicenseText;
    }
}
