using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Crash.Contract
{
    /// <summary>
    /// A crash report of an earlier session, as the crash service hands it back.
    /// </summary>
    public interface IErrorReport
    {
        string Id { get; }

        string StackTrace { get; }
    }

    /// <summary>
    /// Whether a crash report is sent as usual or left out.
    /// </summary>
    public enum ReportHandling
    {
        Default,
        NotHandled
    }

    public delegate Task<ReportHandling> HandlingDelegate(IErrorReport errorReport);

    public delegate string MetaDataAttachmentDelegate(IErrorReport errorReport);

    public delegate StreamReader LastLogProviderDelegate();

    public delegate StreamReader CurrentLogProviderDelegate();
}
