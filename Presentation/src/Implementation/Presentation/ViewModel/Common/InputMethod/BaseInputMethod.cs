/*
 * Base for input sources that emit TData values through a private subject. Subclasses push values
 * via Observer, and Data delivers each one paired with this instance as its source. When no name
 * is given, the runtime type name is used.
 */
using System;
using ApplicationService.Contract.Media.NFC;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using Presentation.Extension;
using TagType = ApplicationService.Contract.Media.NFC.TagType;
using Presentation.Resources.i18n;
using System.Windows.Input;
using Presentation.ViewModel.Common.InputMethod;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    public abstract class BaseInputMethod<TData> : IInputMethod<TData>
    {
        private readonly ISubject<TData> _dataSubject;
        private readonly string _inputName;

        protected BaseInputMethod(string inputName = null)
        {
            _dataSubject = new Subject<TData>();

            _inputName = inputName ?? GetType().Name;
        }

        /// <summary>
        /// The subject does not replay, so a subscriber sees only values emitted after it
        /// subscribes.
        /// </summary>
        public IObservable<(IInputMethod<TData> inputMethod, TData data)> Data =>
            _dataSubject.Select(x => (this as IInputMethod<TData>, x));

        public string InputName => _inputName;

        protected IObserver<TData> Observer => _dataSubject;
    }
}
