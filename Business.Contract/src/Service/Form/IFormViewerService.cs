using Business.Contract.Model.Form;
using Business.Contract.Service.Viewer;

namespace Business.Contract.Service.Form
{
    /// <summary>
    /// Reads and records who has viewed a form.
    /// </summary>
    public interface IFormViewerService : IViewerService<IForm, IFormViewer>
    {
    }
}
