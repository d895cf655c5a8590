using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// A header slot showing a fixed text.
    /// </summary>
    public interface IProcessTextHeaderDisplayFieldTemplate : IProcessHeaderDisplayFieldTemplate, ITextHeaderDisplayFieldTemplate
    {
    }
}
