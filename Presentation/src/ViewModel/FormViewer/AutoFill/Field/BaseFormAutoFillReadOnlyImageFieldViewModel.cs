/*
 * Image field whose value is a factory that produces an image stream. The first successful
 * GetFieldStringValueAsync call reads the stream, encodes it as a data URI in the given file
 * format and caches the string, so later calls return the cache without running the factory again.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class BaseFormAutoFillReadOnlyImageFieldViewModel : BaseFormAutoFillReadOnlyFieldViewModel<Func<Task<Stream>>>
    {
        /// <summary>
        /// The cached data URI stays null until a load succeeds, so a load that yields nothing is
        /// retried on the next call.
        /// </summary>
        private string _base64Image;
        /// <summary>
        /// The count of one lets only one caller at a time check and fill the cache, so concurrent
        /// calls cannot run the factory twice.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;
        private readonly FileFormatType _fileFormatType;

        public BaseFormAutoFillReadOnlyImageFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                INotCopiableFormFieldAutoFillBehavior autoFillBehavior,
                bool isEditable,
                Func<Task<Stream>> value,
                FileFormatType fileFormatType
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, autoFillBehavior, isEditable, value)
        {
            _fileFormatType = fileFormatType;
            _semaphore = new SemaphoreSlim(1);
        }

        public override async Task<string> GetFieldStringValueAsync()
        {
            await _semaphore.WaitAsync();
            try
            {
                if (string.IsNullOrEmpty(_base64Image))
                {
                    // The factory runs only on a cache miss. A null factory or a null task both
                    // end in null, and nothing is cached.
                    var imageTask = this.Value?.Invoke();

                    if (imageTask is null)
                    {
                        return null;
                    }

                    var imageStream = await imageTask;

                    if (imageStream is null)
                    {
                        return null;
                    }

                    // The stream is disposed as soon as its bytes have been read and encoded.
                    using (imageStream)
                    {
                        _base64Image = imageStream.ToByteArray(1024).ToDataUri(_fileFormatType);
                    }
                }

                return _base64Image;
            }
            finally
            {
                // Released in finally, so an exception from the factory or the encoding does not
                // leave later callers blocked.
                _semaphore.Release();
            }
        }
    }
}
