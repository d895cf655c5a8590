/*
 * Records a captured signature for a signature-type form field. The image is opened once to
 * measure its display size. Its file format and size go into the signature metadata, with no image
 * source or geolocation. The resulting history entry is queued in the caller's session, not
 * applied to the form directly.
 */
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Drawing;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
	public partial class SignatureFormFieldValueSetter : BaseFormFieldValueSetter<IImageWrapper>
	{
	    /// <summary>
	    /// Used only to work out the display size of the signature image; null is rejected at
	    /// construction.
	    /// </summary>
	    private readonly ApplicationService.Contract.Media.IImageService _imageService;
		public SignatureFormFieldValueSetter(
			ILogger logger,
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
			Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory,
			ApplicationService.Contract.Media.IImageService imageService)
			: base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
		{
			imageService.AssertNotNull(nameof(imageService));

			_imageService = imageService;
		}

		public override Task<bool> SetFieldValueAsync(
			IForm form,
			FormFieldWrapper formField,
			System.Collections.Generic.IEnumerable<FormFieldWrapper> allFormFields,
			IImageWrapper value,
			IDataInputInfo dataInputInfo,
			IFormFieldValueSetterSession formFieldValueSetterSession,
			IComputationInfo computationInfo = null)
		{
			// Stops here unless the field's template has Signature content type.
			CheckContentType(formField, FormFieldTemplateContentType.Signature);

			IFormFieldTemplate formFieldTemplate = formField.FormFieldTemplate;

			Logger.Debug("Setting field value [FormId: " + form.Id + ", FormTemplateId: " + formFieldTemplate.Id + "]");

			FileFormatType fileFormatType = value.FileFormatType;
			Size displayImageSize;
			// This stream exists only for measuring and is disposed at the end of the using block.
			// The provider is kept for the history info.
			using (var imageStream = value.ImageStreamProvider())
			{
				displayImageSize = _imageService.GetDisplayImageSize(imageStream);
			}

			// The metadata is built from the format and uint-cast size plus the input info.
			var fieldHistoryInfo = new ImageBasedFormFieldHistoryInfo(
				formFieldTemplate,
				value.ImageStreamProvider,
				FormFieldHistoryMetaDataFactory.CreateSignatureeFormFieldHistoryMetaData(
					fileFormatType,
					(uint)displayImageSize.Width,
					(uint)displayImageSize.Height,
					dataInputInfo));

			// The entry is queued in the session, and the method returns a completed task holding
			// true.
			formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

			return Task.FromResult(true);
		}
	}
}
