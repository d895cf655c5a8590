/*
 * Works per entity and viewer type. It gets the current viewer record of an entity and updates it
 * from ViewerUpdateInfo.
 */
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Viewer;

namespace Business.Contract.Service.Viewer
{
    public interface IViewerService<TEntity, TViewer> where TEntity : IEntity where TViewer : IViewer
    {
        Task<TViewer> GetCurrentViewerAsync(TEntity entity);
        Task<TViewer> UpdateViewerAsync(TEntity entity, ViewerUpdateInfo updateInfo);
    }
}
