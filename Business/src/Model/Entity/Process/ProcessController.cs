/*
 * Adds only the process controller contract to the general controller: synchronization defers
 * wholly to the base UpdateFrom, and the synchronizer's Id reads the inherited Id.
 */
using Business.Contract.Model.Process;
using Business.Model.Entity.Controller;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process controller
	/// </summary>
	internal class ProcessController : Controller.Controller, IProcessController, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessController>
	{
		public ProcessController(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public void UpdateFrom(IProcessController entity)
		{
			base.UpdateFrom(entity);
		}

		/// <inheritdoc />
		string IEntity.Id =>
			Id;
	}
}
