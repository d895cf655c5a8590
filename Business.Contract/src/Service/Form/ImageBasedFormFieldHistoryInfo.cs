/*
 * Form field history entry for an image. Its value is a delegate returning a Stream, so the image
 * content is produced only when the delegate is invoked.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using System;
using System.IO;

namespace Business.Contract.Service.Form
{
	public sealed class ImageBasedFormFieldHistoryInfo : BaseFormFieldHistoryInfo<Func<Stream>>
	{
		public ImageBasedFormFieldHistoryInfo(IFormFieldTemplate formFieldTemplate, Func<Stream> value, IFormFieldHistoryMetaData meta)
		{
			FormFieldTemplate = formFieldTemplate;
			Value = value;
			MetaData = meta;
		}
		
		/// <inheritdoc/>
		public override Func<Stream> Value { get; }

		/// <summary>
		/// Builds an entry with a null Value. Readers must check Value for null before invoking it,
		/// or the call throws NullReferenceException.
		/// </summary>
		public static ImageBasedFormFieldHistoryInfo Clear(IFormFieldTemplate formFieldTemplate, IFormFieldHistoryMetaData meta)
		{
			return new ImageBasedFormFieldHistoryInfo(formFieldTemplate, null, meta);
		}
	}
}
