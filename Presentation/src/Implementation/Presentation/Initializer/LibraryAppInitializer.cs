/*
 * Starts PhoneNumberUtil and a region lookup on an unawaited task so Init returns immediately;
 * Disposable.Empty because nothing needs undoing.
 */
namespace Presentation.Implementation.Presentation.Initializer
{
    using System;
    using PhoneNumbers;
    using global::Presentation.Contract.Initializer;
    using System.Reactive.Disposables;


    public class LibraryAppInitializer : IAppInitializer
    {
        public IDisposable Init()
        {
            System.Threading.Tasks.Task.Run(() => PhoneNumberUtil.GetInstance().GetCountryCodeForRegion("HK"));

            return Disposable.Empty;
        }
    }
}
