using Business.Contract.Model.Resource;

namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// An image preset; its value is the image resource.
    /// </summary>
    public interface IImagePreset : IValuePreset<IResource>
    {
    }
}
