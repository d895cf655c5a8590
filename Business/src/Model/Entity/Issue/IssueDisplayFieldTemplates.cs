/*
 * Issue display field templates are held as change-notifying entities. An abstract base carries
 * the field type, icon and sort order. Subclasses add an attribute, a literal text or a reference
 * to an issue field template, and the unsupported variant sets its type to Unknown in its
 * constructor. Every setter compares the incoming value with the stored one and returns early on
 * equality, so RaisePropertyChanged fires only on a real change. Synchronisation goes through
 * UpdateFrom: each subclass overload calls the base version for the three shared properties and
 * then copies its own property.
 */
using System;
using Business.Contract.Model.Issue.Field;
using EntitySynchronizer.Contract.Entity;

#pragma warning disable CS1591

namespace Business.Model.Entity.Issue
{
   /// <summary>
   /// Holds the properties common to every display field template and the base half of
   /// synchronisation that each subclass UpdateFrom calls into.
   /// </summary>
   internal abstract class BaseIssueDisplayFieldTemplate : BaseEntity, IIssueDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueDisplayFieldTemplate>
   {
      #region Constructors

      public BaseIssueDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region IIssueDisplayFieldTemplate

      private IssueDisplayFieldType fieldTypeField;

      public IssueDisplayFieldType FieldType
      {
         get { return this.fieldTypeField; }
         set
         {
            // Enum values compare by value, so assigning the current type again raises no
            // notification.
            if (this.fieldTypeField == value)
            {
               return;
            }

            this.fieldTypeField = value;
            RaisePropertyChanged(nameof(FieldType));
         }
      }

      private string iconField;

      public string Icon
      {
         get { return this.iconField; }
         set
         {
            // Ordinal comparison is case-sensitive and null-aware: "Icon" replacing "icon"
            // notifies, while null replacing null does not.
            if (string.Equals(this.iconField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.iconField = value;
            RaisePropertyChanged(nameof(Icon));
         }
      }

      private int sortField;

      public int Sort
      {
         get { return this.sortField; }
         set
         {
            if (this.sortField == value)
            {
               return;
            }

            this.sortField = value;
            RaisePropertyChanged(nameof(Sort));
         }
      }

      #endregion
      #region ISynchronizableEntity

      /// <summary>
      /// Copies FieldType, Icon and Sort in that order, each through its setter, so only properties
      /// that actually differ raise a notification; the argument is dereferenced and must not be
      /// null.
      /// </summary>
      public void UpdateFrom(IIssueDisplayFieldTemplate entity)
      {
         FieldType = entity.FieldType;
         Icon = entity.Icon;
         Sort = entity.Sort;
      }

      /// <summary>
      /// Exposes the Id from BaseEntity through the IEntity interface.
      /// </summary>
      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueAttributeDisplayFieldTemplate : BaseIssueDisplayFieldTemplate, IIssueAttributeDisplayFieldTemplate
   {
      #region Constructors

      public IssueAttributeDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region IIssueAttributeDisplayFieldTemplate

      private IssueDisplayAttribute attributeField;

      public IssueDisplayAttribute Attribute
      {
         get { return this.attributeField; }
         set
         {
            if (this.attributeField == value)
            {
               return;
            }

            this.attributeField = value;
            RaisePropertyChanged(nameof(Attribute));
         }
      }

      #endregion
      #region ISynchronizableEntity

      /// <summary>
      /// This is an overload, not an override, and the compiler picks it by the argument's static
      /// type. An argument typed only as IIssueDisplayFieldTemplate runs the base method and leaves
      /// Attribute unchanged.
      /// </summary>
      public void UpdateFrom(IIssueAttributeDisplayFieldTemplate entity)
      {
         base.UpdateFrom(entity);
         Attribute = entity.Attribute;
      }

      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueTextDisplayFieldTemplate : BaseIssueDisplayFieldTemplate, IIssueTextDisplayFieldTemplate
   {
      #region Constructors

      public IssueTextDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region IIssueTextDisplayFieldTemplate

      private string textField;

      public string Text
      {
         get { return this.textField; }
         set
         {
            // Same ordinal, case-sensitive comparison as Icon, so a change in letter case alone
            // counts as a change.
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

      public void UpdateFrom(IIssueTextDisplayFieldTemplate entity)
      {
         base.UpdateFrom(entity);
         Text = entity.Text;
      }

      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueFieldDisplayFieldTemplate : BaseIssueDisplayFieldTemplate, IIssueFieldDisplayFieldTemplate
   {
      #region Constructors

      public IssueFieldDisplayFieldTemplate(string id) : base(id) { }

      #endregion

      #region IIssueFieldDisplayFieldTemplate

      private IIssueFieldTemplate fieldTemplateField;

      public IIssueFieldTemplate FieldTemplate
      {
         get { return this.fieldTemplateField; }
         set
         {
            // The static object.Equals is null-safe: two nulls are equal, one null differs,
            // otherwise the stored template's Equals decides, which is reference identity unless
            // that type overrides it.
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

      /// <summary>
      /// Calls the base copy first, then replaces the referenced field template; the reference is
      /// stored as given, not cloned here.
      /// </summary>
      public void UpdateFrom(IIssueFieldDisplayFieldTemplate entity)
      {
         base.UpdateFrom(entity);
         FieldTemplate = entity.FieldTemplate;
      }

      string IEntity.Id => Id;

      #endregion

   }

   internal class IssueUnsupportedDisplayFieldTemplate : BaseIssueDisplayFieldTemplate
   {
      #region Constructors

      /// <summary>
      /// This class declares no UpdateFrom, so a sync through the base method copies the source's
      /// FieldType and can replace the Unknown set here.
      /// </summary>
      public IssueUnsupportedDisplayFieldTemplate(string id) : base(id)
      {
         FieldType = IssueDisplayFieldType.Unknown;
      }

      #endregion

   }
}
