/*
 * Opens a signature pad sized to the first box of the current form field, then stores the drawn
 * signature as an image value or clears the field. The page's pixel width and paper width give the
 * field's dpi. That dpi, with a 300 dpi floor, sets the pad size and pen width. Cancelling leaves
 * the field untouched, and every write goes through the setter resolved from the base class.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class SignatureFieldPickerSetter : BaseFieldPickerSetter
    {
        #region Constants


        /// <summary>
        /// Width-to-height ratio of the pad; both sizing branches below produce a pad of this shape
        /// before rounding.
        /// </summary>
        private static readonly float _signaturePadRatio = 2.5f;
        /// <summary>
        /// Floor for the resolution the pad is drawn at, and the field dpi used when no page
        /// template matches the field's page.
        /// </summary>
        private static readonly float _minimumSignatureDpi = 300f;


        #endregion


        #region Fields


        private readonly ITempFileSignatureInputService _signatureInputService;
        private readonly IFormService _formService;


        #endregion


        #region Instance Setup


        public SignatureFieldPickerSetter(
            ILogger logger,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            ITempFileSignatureInputService signatureInputService,
            IFormService formService
        ) : base(
            logger: logger,
            formFieldValueSetterResolver: formFieldValueSetterResolver
        )
        {
            signatureInputService.AssertNotNull(nameof(signatureInputService));
            formService.AssertNotNull(nameof(formService));

            _signatureInputService = signatureInputService;
            _formService = formService;
        }


        #endregion


        #region Public Methods


        public override async Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper, System.Collections.Generic.IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            var fieldBox = currentFieldWrapper
                .FormFieldTemplate
                .FieldBoxes
                .FirstOrDefault();
            var fieldDpi = (double)_minimumSignatureDpi;

            var pages = await _formService
                .GetFormPageTemplatesAsync(currentFieldWrapper.Form.FormTemplate);
            var page = pages
                .FirstOrDefault(p => p.Page == currentFieldWrapper.FormFieldTemplate.Page);
            if (page != null)
            {
                // Pixels per inch of the page, reading PaperWidth as millimetres at 25.4 per inch;
                // for example 2480 px over 210 mm gives about 300.
                fieldDpi = page.Width / (page.PaperWidth / 25.4F);
            }

            // Boxes wider than 2.5:1 keep their height and get width = 2.5 × height, and narrower
            // boxes keep their width and get height = width / 2.5, both scaled from field dpi to
            // target dpi. At 150 dpi (target 300) a 500×100 box gives a 500×200 pad, and a 200×100
            // box gives 400×160.
            var pad_normal_orientation = (fieldBox.Width / fieldBox.Height) > _signaturePadRatio;
            var target_signature_dpi = Math.Max(_minimumSignatureDpi, fieldDpi);
            var pad_height = Convert.ToUInt32(((pad_normal_orientation ? fieldBox.Height : fieldBox.Width / _signaturePadRatio) / fieldDpi) * target_signature_dpi);
            var pad_width = Convert.ToUInt32(((pad_normal_orientation ? fieldBox.Height * _signaturePadRatio : fieldBox.Width) / fieldDpi) * target_signature_dpi);
            // Pen width grows with the target resolution, about 3.6 at 300 dpi.
            var penWidth = 0.012000000104308128 * target_signature_dpi;

            var result = await _signatureInputService.InputSignatureAsync(
                new SignatureInputConfiguration.Builder
                {
                    Title = currentFieldWrapper.FormFieldTemplate.Property,
                    SignaturePadWidth = pad_width,
                    SignaturePadHeight = pad_height,
                    PathWidth = Convert.ToSingle(penWidth),
                }
                .Build()
            );

            // Cancel reports no change and skips resolving a value setter.
            if (result.Action == DataInputResultAction.Cancel)
            {
                return false;
            }

            var fieldValueSetter = FormFieldValueSetterResolver
                .GetFormFieldValueSetter<IImageWrapper>(currentFieldWrapper.FormFieldTemplate);

            // Only a Set carrying a value writes an image; any other non-cancel result, including
            // Set with a null value, clears the field.
            if (result.Action == DataInputResultAction.Set &&
                result.Value != null)
            {
                // The await sits inside the using block, so the temp-file wrapper is disposed only
                // after the setter has finished with it.
                using (var imageWrapper = new TempFileImageWrapper(
                    result.Value,
                    result.Value.FileFormatType,
                    Business.Contract.Model.Common.ImageSource.Camera
                ))
                {
                    return await fieldValueSetter.SetFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper, allFieldWrappers, imageWrapper, DataInputInfo.Manual);
                }
            }
            else
            {
                return await fieldValueSetter.ClearFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper, allFieldWrappers, DataInputInfo.Manual);
            }
        }


        #endregion
    }
}
