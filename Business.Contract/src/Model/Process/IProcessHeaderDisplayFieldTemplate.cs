using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// A header slot of the process display template.
    /// </summary>
    public interface IProcessHeaderDisplayFieldTemplate : IHeaderDisplayFieldTemplate
    {
    }
}
