/*
 * Models a process as a set of change-notifying properties: each setter compares the new value
 * with the stored one and raises PropertyChanged only on a real change. UpdateFrom pushes every
 * property of a synchronized copy through these setters, so it notifies only for the values that
 * differ. The template is also part of the printed summary, so its setter signals that summary
 * too.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Process;
using Common.Drawing;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process
	/// </summary>
	internal class Process : BaseSynchronizableEntity, IProcess, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcess>
	{
		private int? _number;
		private IProcessProfile _processProfile;
		private IProcessTemplate _processTemplate;
		private Contract.Model.Team.ITeam _createdByTeam;
		private Contract.Model.User.IUser _createdByUser;
		private PointD _coordinates;
		private string _externalReference;

		public Process(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public int? Number
		{
			get =>
				_number;
			set
			{
				if (Equals(_number, value))
				{
					return;
				}

				_number = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public IProcessProfile ProcessProfile
		{
			get => 
				_processProfile;
			set
			{
				if (Equals(_processProfile, value))
				{
					return;
				}

				_processProfile = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public IProcessTemplate ProcessTemplate
		{
			get => 
				_processTemplate;
			set
			{
				if (Equals(_processTemplate, value))
				{
					return;
				}

				_processTemplate = value;
				// PropertiesToPrint includes the template's text, so listeners of the printed
				// summary must hear about the change as well as listeners of ProcessTemplate
				// itself.
				RaisePropertyChanged(nameof(PropertiesToPrint));
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public Contract.Model.Team.ITeam CreatedByTeam
		{
			get => 
				_createdByTeam;
			set
			{
				if (Equals(_createdByTeam, value))
				{
					return;
				}

				_createdByTeam = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public Contract.Model.User.IUser CreatedByUser
		{
			get => 
				_createdByUser;
			set
			{
				if (Equals(_createdByUser, value))
				{
					return;
				}

				_createdByUser = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public PointD Coordinates
		{
			get => 
				_coordinates;
			set
			{
				// Uses the default equality comparer for PointD, so setting a point that this
				// comparer judges equal raises nothing.
				if (EqualityComparer<PointD>.Default.Equals(_coordinates, value))
				{
					return;
				}

				_coordinates = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public string ExternalReference
		{
			get =>
				_externalReference;
			set
			{
				// Ordinal comparison is case sensitive: changing "ab" to "AB" counts as a change
				// and raises a notification.
				if (String.Equals(_externalReference, value, StringComparison.Ordinal))
				{
					return;
				}

				_externalReference = value;
				RaisePropertyChanged();
			}
		}
		
		/// <inheritdoc />
		public void UpdateFrom(IProcess entity)
		{
			// Dates and the synchronization flag belong to the base class and are copied alongside
			// this class's own properties. Profile, template, team and user are taken over as the
			// same object references.
			CreatedDate = entity.CreatedDate;
			ReceivedDate = entity.ReceivedDate;
			Number = entity.Number;
			ProcessProfile = entity.ProcessProfile;
			ProcessTemplate = entity.ProcessTemplate;
			CreatedByTeam = entity.CreatedByTeam;
			CreatedByUser = entity.CreatedByUser;
			Coordinates = entity.Coordinates;
			ExternalReference = entity.ExternalReference;
			IsSynchronized = entity.IsSynchronized;
		}

		protected override IEnumerable<(String key, String value)> PropertiesToPrint =>
			new[]
			{
				(nameof(ProcessTemplate), ProcessTemplate?.ToString()),
			};

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id => 
			Id;
	}
}
