/*
 * Models a project as change-notifying properties: each setter stores the new value and notifies
 * only when it differs from the old one. UpdateFrom copies a synchronized copy through those
 * setters, so only real differences produce notifications. Code and display name make up the
 * printed summary, so their setters announce that summary as well.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;

namespace Business.Model.Entity.Project
{
	/// <summary>
	/// The base implementation of a project
	/// </summary>
	internal class Project : BaseEntity, IProject, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProject>
	{
		private string _code;
		private string _displayName;
		private string _language;
		private TimeZoneInfo _timeZone;
		private Boolean _current;
		private string _logoUrl;
		private IReadOnlyList<string> _tags;
		private DateTimeOffset _createdDate;

		public Project(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public string Code
		{
			get => 
				_code;
			set
			{
				// Ordinal, case-sensitive comparison; the same rule applies to the other string
				// properties here.
				if (String.Equals(_code, value, StringComparison.Ordinal))
				{
					return;
				}

				_code = value;
				// Raised before the property's own notification, since PropertiesToPrint is built
				// from Code and DisplayName.
				RaisePropertyChanged(nameof(PropertiesToPrint));
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public string DisplayName
		{
			get => 
				_displayName;
			set
			{
				if (String.Equals(_displayName, value, StringComparison.Ordinal))
				{
					return;
				}

				_displayName = value;
				RaisePropertyChanged(nameof(PropertiesToPrint));
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public string Language
		{
			get => 
				_language;
			set
			{
				if (String.Equals(_language, value, StringComparison.Ordinal))
				{
					return;
				}

				_language = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public TimeZoneInfo TimeZone
		{
			get => 
				_timeZone;
			set
			{
				if (Equals(_timeZone, value))
				{
					return;
				}

				_timeZone = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public Boolean Current
		{
			get => 
				_current;
			set
			{
				if (_current == value)
				{
					return;
				}

				_current = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public string LogoUrl
		{
			get => 
				_logoUrl;
			set
			{
				if (String.Equals(_logoUrl, value, StringComparison.Ordinal))
				{
					return;
				}

				_logoUrl = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public IReadOnlyList<string> Tags
		{
			get => 
				_tags;
			set
			{
				// Equals here goes to the list object's own Equals; unless its type overrides
				// that, a new list holding the same tags counts as a change.
				if (Equals(_tags, value))
				{
					return;
				}

				_tags = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public DateTimeOffset CreatedDate
		{
			get => 
				_createdDate;
			set
			{
				// DateTimeOffset equality compares the moment in UTC: 10:00 +00:00 and 12:00
				// +02:00 are equal, so setting the second over the first keeps the stored offset
				// and raises nothing.
				if (Equals(_createdDate, value))
				{
					return;
				}

				_createdDate = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public void UpdateFrom(IProject entity)
		{
			Code = entity.Code;
			DisplayName = entity.DisplayName;
			Language = entity.Language;
			TimeZone = entity.TimeZone;
			Current = entity.Current;
			CreatedDate = entity.CreatedDate;
			LogoUrl = entity.LogoUrl;
			Tags = entity.Tags;
		}

		protected override IEnumerable<(String key, String value)> PropertiesToPrint =>
			new[]
			{
				(nameof(Code), Code),
				(nameof(DisplayName), DisplayName),
			};

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id => 
			Id;
	}
}
