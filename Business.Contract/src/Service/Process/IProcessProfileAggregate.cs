/*
 * Aggregate of a process profile with its template icon, title and custom positioning flag. It
 * also holds the System.Drawing color of the draft virtual status.
 */
using System.Drawing;
using Business.Contract.Model.Process;

namespace Business.Contract.Service.Process
{
    public interface IProcessProfileAggregate : IAggregate<IProcessProfile>
    {
        IProcessProfile ProcessProfile { get; }

        string ProcessTemplateIcon { get; }

        string ProcessTemplateTitle { get; }

        bool ProcessTemplateUsingCustomPositioning { get; }

        Color ProcessDraftVirtualStatusColor { get; }
    }
}
