/*
 * Move session for an existing process: the base receives the process id, and ProcessId is another
 * name for ItemId.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Process;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class ProcessMoveSession : BaseItemMoveSession
    {
        private readonly IProcess _process;

        /// <summary>
        /// process?.Id lets a null process reach the assertion instead of failing while the base
        /// argument is computed.
        /// </summary>
        internal ProcessMoveSession(IProcess process)
            : base(process?.Id)
        {
            process.AssertNotNull(nameof(process));
            _process = process;
        }

        public string ProcessId => ItemId;

        internal IProcess Process => _process;
    }
}
