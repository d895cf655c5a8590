using Business.Contract.Model;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Viewer;
using Common.Drawing;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process viewer
	/// </summary>
	internal class ProcessViewer : Viewer.Viewer, IProcessViewer
	{
		/// <summary>
		/// Unlike the entities here, this takes no id. All of its state comes from Viewer.
		/// </summary>
		public ProcessViewer()
		{
		}
	}
}
