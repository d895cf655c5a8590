/*
 * Holds one issue card layout as observable state: an icon, two on/off flags and four header
 * slots. Each setter compares the incoming value with the stored one, using ordinal text
 * comparison, bool equality or object.Equals for the slots. It stores the value and raises a
 * notification for that property only when the two differ. UpdateFrom pushes all seven source
 * values through those setters, so a sync with unchanged data stays silent and a partial change
 * notifies just the changed properties.
 */
using System;
using Business.Contract.Model.Issue;
using EntitySynchronizer.Contract.Entity;

#pragma warning disable CS1591

namespace Business.Model.Entity.Issue
{
   /// <summary>
   /// Layout of an issue card: icon, positioning flags and four header slots. Each slot may hold
   /// any header field kind, including the unsupported one.
   /// </summary>
   internal class IssueDisplayTemplate : BaseEntity, IIssueDisplayTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueDisplayTemplate>
   {
      #region Constructors

      /// <summary>
      /// Only the id reaches BaseEntity; the icon starts null, both flags false and every slot null
      /// until a setter or UpdateFrom fills them.
      /// </summary>
      public IssueDisplayTemplate(string id) : base(id) { }

      #endregion

      #region IIssueDisplayTemplate

      private string iconField;

      public string Icon
      {
         get { return this.iconField; }
         set
         {
            // Ordinal: "Pin" and "pin" differ and notify, while null over null returns here
            // because string.Equals treats two nulls as equal.
            if (string.Equals(this.iconField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.iconField = value;
            RaisePropertyChanged(nameof(Icon));
         }
      }

      private bool customPositioningField;

      public bool CustomPositioning
      {
         get { return this.customPositioningField; }
         set
         {
            // Plain bool equality: setting true while already true returns without a notification.
            if (this.customPositioningField == value)
            {
               return;
            }

            this.customPositioningField = value;
            RaisePropertyChanged(nameof(CustomPositioning));
         }
      }

      private bool planViewerPreviewField;

      public bool PlanViewerPreview
      {
         get { return this.planViewerPreviewField; }
         set
         {
            if (this.planViewerPreviewField == value)
            {
               return;
            }

            this.planViewerPreviewField = value;
            RaisePropertyChanged(nameof(PlanViewerPreview));
         }
      }

      /// <summary>
      /// Slots accept null and nothing here rejects it, so readers of a slot must allow for an
      /// empty one.
      /// </summary>
      private IIssueHeaderDisplayFieldTemplate labelHeaderFieldTemplateField;

      public IIssueHeaderDisplayFieldTemplate LabelHeaderFieldTemplate
      {
         get { return this.labelHeaderFieldTemplateField; }
         set
         {
            // Header slots are compared with object.Equals, so a change is raised only when the
            // new slot template does not compare equal to the current one.
            if (Equals(this.labelHeaderFieldTemplateField, value))
            {
               return;
            }

            this.labelHeaderFieldTemplateField = value;
            RaisePropertyChanged(nameof(LabelHeaderFieldTemplate));
         }
      }

      private IIssueHeaderDisplayFieldTemplate thumbnailHeaderFieldTemplateField;

      public IIssueHeaderDisplayFieldTemplate ThumbnailHeaderFieldTemplate
      {
         get { return this.thumbnailHeaderFieldTemplateField; }
         set
         {
            if (Equals(this.thumbnailHeaderFieldTemplateField, value))
            {
               return;
            }

            this.thumbnailHeaderFieldTemplateField = value;
            RaisePropertyChanged(nameof(ThumbnailHeaderFieldTemplate));
         }
      }

      private IIssueHeaderDisplayFieldTemplate titleHeaderFieldTemplateField;

      public IIssueHeaderDisplayFieldTemplate TitleHeaderFieldTemplate
      {
         get { return this.titleHeaderFieldTemplateField; }
         set
         {
            if (Equals(this.titleHeaderFieldTemplateField, value))
            {
               return;
            }

            this.titleHeaderFieldTemplateField = value;
            RaisePropertyChanged(nameof(TitleHeaderFieldTemplate));
         }
      }

      private IIssueHeaderDisplayFieldTemplate subtitleHeaderFieldTemplateField;

      public IIssueHeaderDisplayFieldTemplate SubtitleHeaderFieldTemplate
      {
         get { return this.subtitleHeaderFieldTemplateField; }
         set
         {
            if (Equals(this.subtitleHeaderFieldTemplateField, value))
            {
               return;
            }

            this.subtitleHeaderFieldTemplateField = value;
            RaisePropertyChanged(nameof(SubtitleHeaderFieldTemplate));
         }
      }

      #endregion
      #region ISynchronizableEntity

      /// <summary>
      /// Every value is copied. Slot references are shared with the source, not cloned, so later
      /// changes to a shared header object do not pass through these setters.
      /// </summary>
      public void UpdateFrom(IIssueDisplayTemplate entity)
      {
         // Assigning through the setters, not the backing fields, is what lets a sync raise
         // notifications per changed value. A null entity throws here before anything is copied.
         Icon = entity.Icon;
         CustomPositioning = entity.CustomPositioning;
         PlanViewerPreview = entity.PlanViewerPreview;
         // Slots are copied label, thumbnail, title, subtitle, so listeners get their
         // notifications in that order after any icon or flag changes.
         LabelHeaderFieldTemplate = entity.LabelHeaderFieldTemplate;
         ThumbnailHeaderFieldTemplate = entity.ThumbnailHeaderFieldTemplate;
         TitleHeaderFieldTemplate = entity.TitleHeaderFieldTemplate;
         SubtitleHeaderFieldTemplate = entity.SubtitleHeaderFieldTemplate;
      }

      /// <summary>
      /// Explicit IEntity member forwarding to the inherited Id, so the synchronizer reads the same
      /// key as the rest of the model.
      /// </summary>
      string IEntity.Id => Id;

      #endregion
   }
}
