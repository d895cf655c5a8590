using Business.Contract.Model.Process;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface represents process template info, which is basically a process template.
    /// </summary>
    public interface IProcessTemplateInfo : IItemTemplateInfo<IProcessTemplate>
    {
    }
}
