/*
 * Contract that checks whether an image at a path can be edited, and edits according to a
 * configuration into a temp file.
 */
using ApplicationService.Contract.File;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IImageEditorService
    {
        Task<bool> CanEditAsync(string imageFilePath);

        Task<ITempFile> EditAsync(ImageEditingConfiguration configuration);
    }
}
