/*
 * Image field that inherits lazy loading from BaseFormAutoFillReadOnlyImageFieldViewModel. The
 * stream factory runs on the first text request, and the result is cached as a data URI in the
 * given file format.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// Takes INotCopiableFormFieldAutoFillBehavior, so it never accepts a copied value. All loading
    /// and caching logic lives in the base class.
    /// </summary>
    public class FormAutoFillImageFieldViewModel : BaseFormAutoFillReadOnlyImageFieldViewModel
    {
        public FormAutoFillImageFieldViewModel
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
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, autoFillBehavior, isEditable, value, fileFormatType)
        {
        }
    }
}
