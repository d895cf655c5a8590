/*
 * Abstract base for recorded values of an issue field. It holds the field template, the author
 * user and team, metadata and the raw string value. Setters store and notify only on a real
 * change. Changing the template also notifies PropertiesToPrint, because the summary prints it.
 * UpdateFrom is virtual so typed subclasses can copy the shared fields here first and then their
 * own value. Through the IIssueFieldHistory interface, every history kind can be synchronised the
 * same way.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Issue.Field
{
    internal abstract class BaseIssueFieldHistory : BaseSynchronizableEntity, IIssueFieldHistory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueFieldHistory>
    {
        private IIssueFieldTemplate issueFieldTemplate;

        private IUser createdByUser;

        private ITeam createdByTeam;

        private IIssueFieldHistoryMetaData metaData;

        private string rawValue;

        public BaseIssueFieldHistory(string id)
            : base(id)
        {

        }

        #region General Properties

        public IIssueFieldTemplate IssueFieldTemplate
        {
            get
            {
                return issueFieldTemplate;
            }

            set
            {
                if (Equals(issueFieldTemplate, value))
                {
                    return;
                }

                issueFieldTemplate = value;
                // The printed summary is built from the template, so its listeners are notified
                // ahead of the template's own.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(IssueFieldTemplate));
            }
        }

        public IUser CreatedByUser
        {
            get
            {
                return createdByUser;
            }

            set
            {
                if (Equals(createdByUser, value))
                {
                    return;
                }

                createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        public ITeam CreatedByTeam
        {
            get
            {
                return createdByTeam;
            }

            set
            {
                if (Equals(createdByTeam, value))
                {
                    return;
                }

                createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        public IIssueFieldHistoryMetaData MetaData
        {
            get
            {
                return metaData;
            }

            set
            {
                if (Equals(metaData, value))
                {
                    return;
                }

                metaData = value;
                RaisePropertyChanged(nameof(MetaData));
            }
        }

        public string RawValue
        {
            get
            {
                return rawValue;
            }

            set
            {
                // Ordinal comparison: a difference only in case or whitespace counts as a change
                // and is announced.
                if (string.Equals(rawValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                rawValue = value;
                RaisePropertyChanged(nameof(RawValue));
            }
        }

        #endregion

        #region Navigation Properties



        #endregion

        #region Mapping

        /// <summary>
        /// Copies only the fields shared by every history kind, each through its setter. Subclasses
        /// override this to add their typed value after calling it.
        /// </summary>
        public virtual void UpdateFrom(IIssueFieldHistory entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            IssueFieldTemplate = entity.IssueFieldTemplate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            MetaData = entity.MetaData;
            RawValue = entity.RawValue;
        }

        #endregion

        /// <summary>
        /// Yields one pair whose text is the template's ToString, or null when no template is set.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[] { (nameof(IssueFieldTemplate), IssueFieldTemplate?.ToString()) };


    }
}
