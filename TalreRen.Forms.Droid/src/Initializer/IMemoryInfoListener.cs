/*
 * Callback contract that receives an IMemoryInfo snapshot through OnMemoryInfo.
 */
namespace TalreRen.Forms.Droid.Initializer
{
    using ApplicationService.Contract.Device;

    public interface IMemoryInfoListener
    {
        void OnMemoryInfo(IMemoryInfo memoryInfo);
    }
}
