/*
 * Header display field template entities build on BaseIssueHeaderDisplayFieldTemplate, adding
 * either a literal text or a reference to an issue field template, plus an unsupported variant
 * whose constructor sets HeaderDisplayFieldType.Unknown. Setters store a value and raise
 * RaisePropertyChanged only when it differs from the stored one. Each UpdateFrom overload runs the
 * base class UpdateFrom first and then copies its own property from the source.
 */
using System;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using EntitySynchronizer.Contract.Entity;

#pragma warning disable CS1591

namespace Business.Model.Entity.Issue
{
   internal class IssueTextHeaderDisplayFieldTemplate : BaseIssueHeaderDisplayFieldTemplate, IIssueTextHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueTextHeaderDisplayFieldTemplate>
   {
      #region Constructors

      public IssueTextHeaderDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region ITextHeaderDisplayFieldTemplate

      private string textField;

      public string Text
      {
         get { return this.textField; }
         set
         {
            // Ordinal comparison: "Title" and "title" are different values and trigger a
            // notification; null to null does not.
            if (string.Equals(this.textField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.textField = value;
            RaisePropertyChanged(nameof(Text));
         }
      }

      #endregion
      #region ISynchronizableEntity

      public void UpdateFrom(IIssueTextHeaderDisplayFieldTemplate entity)
      {
         // The base copy runs before Text, so notifications for the shared properties come before
         // any Text notification.
         base.UpdateFrom(entity);
         Text = entity.Text;
      }

      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueFieldHeaderDisplayFieldTemplate : BaseIssueHeaderDisplayFieldTemplate, IIssueFieldHeaderDisplayFieldTemplate
   {
      #region Constructors

      public IssueFieldHeaderDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region IFieldHeaderDisplayFieldTemplate

      private IIssueFieldTemplate fieldTemplateField;

      public IIssueFieldTemplate FieldTemplate
      {
         get { return this.fieldTemplateField; }
         set
         {
            // Null-safe object.Equals: identical or both-null references skip the update, anything
            // else stores the new reference and notifies.
            if (Equals(this.fieldTemplateField, value))
            {
               return;
            }

            this.fieldTemplateField = value;
            RaisePropertyChanged(nameof(FieldTemplate));
         }
      }

      #endregion
      #region ISynchronizableEntity

      public void UpdateFrom(IIssueFieldHeaderDisplayFieldTemplate entity)
      {
         // Only the static type of the argument selects this overload; a base-typed argument
         // bypasses the FieldTemplate copy.
         base.UpdateFrom(entity);
         FieldTemplate = entity.FieldTemplate;
      }

      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueUnsupportedHeaderDisplayFieldTemplate : BaseIssueHeaderDisplayFieldTemplate
   {
      #region Constructors

      /// <summary>
      /// The type is set to Unknown through the inherited setter, so it notifies only if Unknown
      /// differs from the field's current value.
      /// </summary>
      public IssueUnsupportedHeaderDisplayFieldTemplate(string id) : base(id)
      {
         FieldType = HeaderDisplayFieldType.Unknown;
      }

      #endregion

   }
}
