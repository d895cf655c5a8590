/*
 * Records an image picked for an image-type form field. The method checks the field's content
 * type, then opens the image once to measure its display size. It builds a history entry holding
 * the size, file format, image source, geolocation capture and input info. That entry is added to
 * the caller's session, not written straight to the form.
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
	public partial class ImageFormFieldValueSetter : BaseFormFieldValueSetter<IImageWrapper>
	{
	    /// <summary>
	    /// Measures the display size of image streams; the constructor rejects a null service.
	    /// </summary>
	    private readonly ApplicationService.Contract.Media.IImageService _imageService;
		public ImageFormFieldValueSetter(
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
			// Stops here unless the field's template has Image content type.
			CheckContentType(formField, FormFieldTemplateContentType.Image);

			IFormFieldTemplate formFieldTemplate = formField.FormFieldTemplate;

			Logger.Debug("Setting field value [FormId: " + form.Id + ", FormTemplateId: " + formFieldTemplate.Id + "]");

			FileFormatType fileFormatType = value.FileFormatType;
			Size displayImageSize;
			// The provider is called here only to measure the image, and the using block disposes
			// this stream before the history info is built.
			using (var imageStream = value.ImageStreamProvider())
			{
				displayImageSize = _imageService.GetDisplayImageSize(imageStream);
			}

			// The provider delegate is passed on, not the disposed stream. Width and height are
			// cast to uint for the metadata factory.
			var fieldHistoryInfo = new ImageBasedFormFieldHistoryInfo(
				formFieldTemplate,
				value.ImageStreamProvider,
				FormFieldHistoryMetaDataFactory.CreateImageFormFieldHistoryMetaData(
					fileFormatType,
					value.ImageSource,
					(uint)displayImageSize.Width,
					(uint)displayImageSize.Height,
					value.GeolocationCapture,
					dataInputInfo));

			// The entry is only added to the session, so the form itself is unchanged here. The
			// task is returned already completed with true.
			formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

			return Task.FromResult(true);
		}
	}
}
