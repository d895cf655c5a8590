/*
 * Lets the user manage a link field and reports whether that changed the field's history.
 * PickAndSetAsync wraps the current field for the link service and remembers its latest history
 * entry. It then awaits ManageLinkFieldAsync and compares the remembered entry with the first one
 * the history observable yields afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.LinkField;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class LinkFieldPickerSetter : BaseFieldPickerSetter
    {
        private readonly Func<FormFieldWrapper, LinkFieldWrapper> _linkFieldWrapperFactory;
        private readonly Contract.Service.Item.Field.Link.ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        public LinkFieldPickerSetter(ILogger logger,
                                     IFormFieldValueSetterResolver formFieldValueSetterResolver,
                                     Func<FormFieldWrapper, LinkFieldWrapper> linkFieldWrapperFactory,
                                     Contract.Service.Item.Field.Link.ILinkFieldService<LinkFieldWrapper> linkFieldService)
            : base(logger,
                   formFieldValueSetterResolver)
        {
            linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldService = linkFieldService;
        }

        public override async Task<Boolean> PickAndSetAsync(FormFieldWrapper currentFieldWrapper,
                                                            IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            var linkFieldWrapper = _linkFieldWrapperFactory(currentFieldWrapper);
            // Captured before the service runs, so it serves as the baseline for the comparison
            // after the await.
            var latestFormFieldHistory = currentFieldWrapper.LatestFormFieldHistory;

            try
            {
                await _linkFieldService.ManageLinkFieldAsync(linkFieldWrapper);

                // FirstOrDefaultAsync takes a single value and then stops listening. If the
                // observable completes without a value, the result is null.
                var secondLastFormFieldHistory = await currentFieldWrapper.LatestFormFieldHistoryObservable.FirstOrDefaultAsync();

                // This is reference equality, so true means a different history object is now
                // exposed, even if its content matches the old one.
                return !ReferenceEquals(latestFormFieldHistory, secondLastFormFieldHistory);
            }
            catch (OperationCanceledException)
            {
                // Cancellation from the link service is reported as no change instead of being
                // rethrown. Other exceptions still propagate to the caller.
                return false;
            }
        }
    }
}
