using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// A header slot filled from an attribute of the process.
    /// </summary>
    public interface IProcessAttributeHeaderDisplayFieldTemplate : IProcessHeaderDisplayFieldTemplate, IAttributeHeaderDisplayFieldTemplate<ProcessHeaderDisplayAttribute>
    {
    }
}
