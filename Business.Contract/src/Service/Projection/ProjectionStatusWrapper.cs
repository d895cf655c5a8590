using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using JetBrains.Annotations;

namespace Business.Contract.Service.Projection
{
	/// <summary>
	/// Contract class that holds a projection status, the user the projection is for, and the process.
	/// </summary>
	public readonly struct ProjectionStatusWrapper
	{
		/// <summary>
		/// Only the status is marked not null; the user, project and initiator are stored exactly
		/// as passed.
		/// </summary>
		public ProjectionStatusWrapper(IUser user, IProject project, [NotNull] ProjectionStatus status, ProjectionInitiator projectionInitiator)
		{
			User = user;
			Project = project;
			Status = status;
			Initiator = projectionInitiator;
		}

		/// <summary>
		/// The user for whom the projection is generated for.
		/// </summary>
		public IUser User { get; }

		/// <summary>
		/// The project for which a projection is generated 
		/// </summary>
		public IProject Project { get; }

		/// <summary>
		/// The projection status, that describes the current state of the projection
		/// </summary>
		[NotNull]
		public ProjectionStatus Status { get; }

		/// <summary>
		/// The initiator of the projection, denoting for which distinct event it was computed.
		/// </summary>
		public ProjectionInitiator Initiator { get; }
	}
}
