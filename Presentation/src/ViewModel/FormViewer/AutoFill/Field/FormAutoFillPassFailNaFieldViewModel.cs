/*
 * Editable field holding a presentation-layer PassFailNa value. Its text comes from mapping that
 * value to the business enum and formatting the result with an injected converter.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillPassFailNaFieldViewModel : BaseFormAutoFillFieldViewModel<PassFailNa>
    {
        /// <summary>
        /// The converter works on the business enum, so every value has to pass through
        /// ToBusinessEnumType before it is formatted.
        /// </summary>
        private readonly IEnumConverter<Business.Contract.Model.Common.PassFailNa> _passFailNaEnumConverter;

        public FormAutoFillPassFailNaFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFieldAutoFieldBehavior,
                bool isEditable,
                IEnumConverter<Business.Contract.Model.Common.PassFailNa> passFailNaEnumConverter
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior, isEditable)
        {
            // Checked before storing, in the same way as the template and behavior in the base
            // constructor.
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        public override Task<string> GetFieldStringValueAsync()
        {
            // Value is an enum, so there is always something to convert. An unset field formats
            // whatever its zero value maps to.
            return Task.FromResult(_passFailNaEnumConverter.ToString(this.Value.ToBusinessEnumType()));
        }
    }
}
