/*
 * Represents an issue profile entity with codes, a current flag, creation and receipt timestamps,
 * the creating user and team, tags, and a title and template code. Every setter skips values equal
 * to the stored one and otherwise raises a notification. The setters of Title and
 * IssueTemplateCode also notify PropertiesToPrint, because that property is built from those two.
 * UpdateFrom copies all ten properties from another IIssueProfile, so a sync with unchanged data
 * raises no notifications.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using EntitySynchronizer.Contract.Entity;

#pragma warning disable CS1591

namespace Business.Model.Entity.Issue
{
   internal class IssueProfile : BaseEntity, IIssueProfile, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueProfile>
   {
      #region Constructors

      public IssueProfile(string id) : base(id) { }

      #endregion

      #region IssueProfile

      private string issueTemplateCodeField;

      public string IssueTemplateCode
      {
         get { return this.issueTemplateCodeField; }
         set
         {
            // Ordinal, case-sensitive comparison; only an actual change continues to the two
            // notifications below.
            if (string.Equals(this.issueTemplateCodeField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.issueTemplateCodeField = value;
            // PropertiesToPrint is notified before IssueTemplateCode itself because its pair list
            // includes this value; listeners of either name see the new value already stored.
            RaisePropertyChanged(nameof(PropertiesToPrint));
            RaisePropertyChanged(nameof(IssueTemplateCode));
         }
      }

      private string titleField;

      public string Title
      {
         get { return this.titleField; }
         set
         {
            if (string.Equals(this.titleField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.titleField = value;
            // Same dependency as IssueTemplateCode: Title is one of the two pairs returned by
            // PropertiesToPrint.
            RaisePropertyChanged(nameof(PropertiesToPrint));
            RaisePropertyChanged(nameof(Title));
         }
      }

      private string codeField;

      public string Code
      {
         get { return this.codeField; }
         set
         {
            if (string.Equals(this.codeField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.codeField = value;
            RaisePropertyChanged(nameof(Code));
         }
      }

      private string digitsField;

      public string Digits
      {
         get { return this.digitsField; }
         set
         {
            if (string.Equals(this.digitsField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.digitsField = value;
            RaisePropertyChanged(nameof(Digits));
         }
      }

      private bool isCurrentField;

      public bool IsCurrent
      {
         get { return this.isCurrentField; }
         set
         {
            if (this.isCurrentField == value)
            {
               return;
            }

            this.isCurrentField = value;
            RaisePropertyChanged(nameof(IsCurrent));
         }
      }

      private DateTimeOffset createdDateField;

      public DateTimeOffset CreatedDate
      {
         get { return this.createdDateField; }
         set
         {
            // DateTimeOffset.Equals compares the instant, not the offset. 10:00+02:00 and
            // 08:00+00:00 are equal, so replacing one with the other keeps the old offset and
            // raises nothing.
            if (DateTimeOffset.Equals(this.createdDateField, value))
            {
               return;
            }

            this.createdDateField = value;
            RaisePropertyChanged(nameof(CreatedDate));
         }
      }

      private DateTimeOffset receivedDateField;

      public DateTimeOffset ReceivedDate
      {
         get { return this.receivedDateField; }
         set
         {
            if (DateTimeOffset.Equals(this.receivedDateField, value))
            {
               return;
            }

            this.receivedDateField = value;
            RaisePropertyChanged(nameof(ReceivedDate));
         }
      }

      private Contract.Model.User.IUser createdByUserField;

      public Contract.Model.User.IUser CreatedByUser
      {
         get { return this.createdByUserField; }
         set
         {
            // Null-safe object.Equals; for user objects this is reference identity unless the user
            // type overrides Equals, so a different instance describing the same user still
            // notifies.
            if (Equals(this.createdByUserField, value))
            {
               return;
            }

            this.createdByUserField = value;
            RaisePropertyChanged(nameof(CreatedByUser));
         }
      }

      private Contract.Model.Team.ITeam createdByTeamField;

      public Contract.Model.Team.ITeam CreatedByTeam
      {
         get { return this.createdByTeamField; }
         set
         {
            if (Equals(this.createdByTeamField, value))
            {
               return;
            }

            this.createdByTeamField = value;
            RaisePropertyChanged(nameof(CreatedByTeam));
         }
      }

      private IReadOnlyCollection<string> tagsField;

      public IReadOnlyCollection<string> Tags
      {
         get { return this.tagsField; }
         set
         {
            // Collections are compared with object.Equals, which for typical collection types
            // means reference identity. A new collection with the same tags therefore counts as a
            // change and replaces the stored one.
            if (Equals(this.tagsField, value))
            {
               return;
            }

            this.tagsField = value;
            RaisePropertyChanged(nameof(Tags));
         }
      }

      #endregion
      #region ISynchronizableEntity

      /// <summary>
      /// Copies the source's properties through their setters, so each one raises a notification
      /// only if its value differs. Title and IssueTemplateCode, if changed, also raise
      /// PropertiesToPrint. Reference properties (user, team, tags) are taken over as the same
      /// references, not copied.
      /// </summary>
      public void UpdateFrom(IIssueProfile entity)
      {
         IsCurrent = entity.IsCurrent;
         Code = entity.Code;

         CreatedDate = entity.CreatedDate;
         ReceivedDate = entity.ReceivedDate;
         CreatedByUser = entity.CreatedByUser;
         CreatedByTeam = entity.CreatedByTeam;

         Digits = entity.Digits;
         Title = entity.Title;
         IssueTemplateCode = entity.IssueTemplateCode;
         Tags = entity.Tags;
      }

      string IEntity.Id => Id;

      #endregion

      #region BaseEntity

      /// <summary>
      /// Overrides the BaseEntity hook with name/value pairs for Title and IssueTemplateCode. For
      /// Title "Broken pump" and template code "MAINT" the result is ("Title", "Broken pump") and
      /// ("IssueTemplateCode", "MAINT").
      /// </summary>
      protected override IEnumerable<(string, string)> PropertiesToPrint
      {
         // A new array is built on every read, so the pairs always reflect the current Title and
         // IssueTemplateCode.
         get { return new[] {(nameof(Title), Title), (nameof(IssueTemplateCode), IssueTemplateCode)}; }
      }

      #endregion
   }
}
