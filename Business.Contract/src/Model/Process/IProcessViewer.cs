using Business.Contract.Model.Viewer;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// The teams and users that have viewed the process.
    /// </summary>
    public interface IProcessViewer : IViewer
    {
    }
}
