/*
 * Captures a signature on Android by creating a signature dialog fragment for each request and
 * returning its StartInput task, whose result carries the signature as a byte array. The clear and
 * set button titles come from the optional providers stored by BaseInputService.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Common.Contract.Logger;
using ApplicationService.Android.Helper;

namespace ApplicationService.Android.DataInput
{
    public class AndroidSignatureInputService : BaseInputService, ISignatureInputService
    {
        public AndroidSignatureInputService(
            ILogger logger,
            IActivityManager activityManager,
            Func<string>? clearButtonTitleProvider = null,
            Func<string>? setButtonTitleProvider = null)
            : base(logger, activityManager, clearButtonTitleProvider, setButtonTitleProvider)
        {
        }

        public Task<DataInputResult<byte[]>> InputSignatureAsync(SignatureInputConfiguration configuration)
        {
            return new View.Dialog.SignatureInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider).StartInput();
        }
    }
}
