using Business.Contract.Model;

using Model = Business.Contract.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.ExternalDataCapture
{
    /// <summary>
    ///     Service providing external data capture of templates.
    /// </summary>
    public interface IExternalDataCaptureService<TItemTemplate> where TItemTemplate : IEntity
    {
        /// <summary>
        ///     Get external data capture templates for template.
        /// </summary>
        Task<IReadOnlyList<Model.ExternalDataCapture.IExternalDataCaptureTemplate>> GetExternalDataCaptureTemplatesForAsync(
            TItemTemplate itemTemplate);
    }
}
