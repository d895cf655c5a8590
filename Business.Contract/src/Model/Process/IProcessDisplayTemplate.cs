using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// How processs of a template are shown: icon, positioning and header slots.
    /// </summary>
    public interface IProcessDisplayTemplate : IItemDisplayTemplate<IProcessHeaderDisplayFieldTemplate>
    {
    }
}
