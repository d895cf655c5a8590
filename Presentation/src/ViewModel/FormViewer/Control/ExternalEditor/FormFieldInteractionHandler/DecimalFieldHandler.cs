/*
 * Edits a decimal form field through a number input dialog. The field's stored value, its template
 * bounds and its decimal places seed the dialog, and the user's result is then written, cleared or
 * dropped. The dialog may report a number that came from a barcode or NFC scan. That source is
 * recorded in the data input info passed to the value setter resolved for decimal. Non-editable
 * fields are logged and return false without showing the dialog.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class DecimalFieldHandler : FormFieldHandlerAbstractBase
	{
		private readonly INumberInputService _numberInputService;
		
		public DecimalFieldHandler(
			ILogger logger, 
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldValueSetterResolver formFieldValueSetterResolver,
			INumberInputService numberInputService) : 
				base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
		{
			numberInputService.AssertNotNull(nameof(numberInputService));
			
			_numberInputService = numberInputService;
		}
		
		public override async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
		{
			if (formField.ContentType != FormFieldTemplateContentType.Decimal)
			{
				throw new System.Exception("Wrong form field content type.");
			}

			if (!formField.IsEditable)
			{
				Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
				return false;
			}

			// The metadata is cast with as, and its Min, Max and DecimalPlaces are read below
			// without a null check, so decimal fields must carry decimal template metadata.
			var templateMetaData = formField.TemplateMetaData as IDecimalFieldTemplateMetaData;
			
			// Null opens the dialog empty when the field has no history value.
			decimal? currentValue = null;
			if (FieldTemplateHelper.TryExtractFieldHistoryValue(formField.FormFieldTemplate, formField.IsolationContainer.LatestFormFieldHistory, out decimal historyValue))
			{
				currentValue = historyValue;
			}

			var numberInputResult = await _numberInputService.InputDecimalAsync(new DecimalInputConfiguration.Builder
			{
				Title = formField.Property,
				Min = templateMetaData.Min,
				Max = templateMetaData.Max,
				DecimalPlaces = (uint?) templateMetaData.DecimalPlaces,
				Value = currentValue
			}.Build());

			// Cancel leaves the field untouched and reports the interaction as not handled.
			if (numberInputResult.Action == DataInputResultAction.Cancel)
			{
				return false;
			}
			
			var formFieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<decimal>(formField.FormFieldTemplate);
			// Any action other than Cancel or Set falls through to clearing the field.
			if (numberInputResult.Action == DataInputResultAction.Set)
			{
				var result = numberInputResult.Value;
				// The template helper serializes the number for the field history, and that text
				// is attached to the scan record built below.
				var serializedNumber = FieldTemplateHelper.SerializeFieldHistoryValue(formField.FormFieldTemplate, result.Number);
				
				// Barcode numbers are recorded as QR code scans. NFC numbers are recorded as NFC
				// scans only when the result also exposes the tag, whose identifier is stored.
				// Every other source, including NFC without a tag result, is recorded as manual.
				var dataInfo = result.NumberSource switch
				{
					NumberSource.Barcode => DataInputInfo.FromQRCodeScanning(serializedNumber),
					NumberSource.NFC when result is INFCNumberInputResult<decimal> nfcResult => DataInputInfo.FromNFCTagScanning(nfcResult.Tag.Identifier, serializedNumber),
					_ => DataInputInfo.Manual
				};
				
				return await formFieldValueSetter.SetFieldValueAsync(formField.Context.Form, formField.ToFormFieldWrapper(), WrapAllFormFields(formFields), result.Number, dataInfo, null, null);
			}

			return await formFieldValueSetter.ClearFieldValueAsync(formField.Context.Form, formField.ToFormFieldWrapper(), WrapAllFormFields(formFields), DataInputInfo.Manual, null, null);
		}
	}
}
