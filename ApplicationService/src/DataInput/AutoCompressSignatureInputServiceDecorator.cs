/*
 * Wraps another signature input service and, when a successful signature's byte array is longer
 * than the configured MaximumSize, returns a proportionally scaled image from the image service
 * instead; otherwise the inner result is returned unchanged.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using Common.Extension;
using System;
using System.Threading.Tasks;

namespace ApplicationService.DataInput {
	public class AutoCompressSignatureInputServiceDecorator : ISignatureInputService {
		private readonly ISignatureInputService _innerService;
		private readonly IImageService _imageService;

		public AutoCompressSignatureInputServiceDecorator(ISignatureInputService innerService, IImageService imageService) {
			innerService.AssertNotNull(nameof(innerService));
			imageService.AssertNotNull(nameof(imageService));

			this._innerService = innerService;
			this._imageService = imageService;
		}

		public async Task<DataInputResult<Byte[]>> InputSignatureAsync(SignatureInputConfiguration configuration) {
			var result = await this._innerService.InputSignatureAsync(configuration);
			if (result.Type == DataInputResultType.Success &&
				configuration.MaximumSize.HasValue &&
				result.Value.LongLength > configuration.MaximumSize.Value) {
				// The byte limit is divided by 1024 before ToKb, a null from ToKb becomes 0, and
				// the value is truncated to Int32 before scaling.
				var newSignature = this._imageService.ScaleProportionally(result.Value, (Int32) (((Single) configuration.MaximumSize.Value / 1024).ToKb() ?? 0));

				return new DataInputResult<Byte[]>(DataInputResultType.Success, newSignature);
			}

			return result;
		}
	}
}
