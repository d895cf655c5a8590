using Business.Contract.Model.Viewer;

namespace Business.Contract.Model.Form
{
    /// <summary>
    /// The teams and users that have viewed the form.
    /// </summary>
    public interface IFormViewer : IViewer
    {
    }
}
