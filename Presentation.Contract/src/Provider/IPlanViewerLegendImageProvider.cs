using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares methods for accessing legend image data.
    /// </summary>
    public interface IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Generates and returns legend images based on the passed issue templates, process templates and form templates.
        /// </summary>
        /// <param name="issueTemplates">Collection of issue templates</param>
        /// <param name="processTemplates">Collection of process templates</param>
        /// <param name="formTemplates">Collection of form templates.</param>
        /// <returns>Task that indicates image generation status and contains list of legend images.</returns>
        Task<IEnumerable<ILegendImage>> GenerateLegendImagesAsync(
            IEnumerable<IIssueTemplateInfo> issueTemplates, 
            IEnumerable<IProcessTemplateInfo> processTemplates,
            IEnumerable<IFormTemplateInfo> formTemplates
            );
        
    }
}
