/*
 * Loads one preset asynchronously by its string identifier.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Preset;

namespace Business.Contract.Service.Preset
{
    public interface IPresetService
    {
        Task<IPreset> GetPresetAsync(string id);
    }
}
