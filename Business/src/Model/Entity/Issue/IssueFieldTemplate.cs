/*
 * Keeps one issue field template as observable state. Each setter uses a comparison that fits its
 * type: ordinal for text, == for enums, bools and ints, instant equality for dates, object.Equals
 * for references and the default comparer for FieldBox. It stores and notifies only when the value
 * differs. UpdateFrom copies ten source values through these setters in a fixed order. The
 * PropertiesToPrint override gives the base class the name and value pairs for its summary, and
 * the ContentType and Property setters keep that summary current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Common.Reactive;
using EntitySynchronizer.Contract.Entity;

#pragma warning disable CS1591

namespace Business.Model.Entity.Issue
{
   /// <summary>
   /// Template for one issue field. Only ContentType and Property feed the printed summary, so only
   /// their setters also announce PropertiesToPrint.
   /// </summary>
   internal class IssueFieldTemplate : BaseEntity, IIssueFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueFieldTemplate>
   {
      #region Constructors

      /// <summary>
      /// Values start at their language defaults: default(DateTimeOffset) for both dates, the zero
      /// value of each enum, false, 0 and null.
      /// </summary>
      public IssueFieldTemplate(string id) : base(id) { }

      #endregion

      #region IIssueFieldTemplate

      private DateTimeOffset createdDateField;

      public DateTimeOffset CreatedDate
      {
         get { return this.createdDateField; }
         set
         {
            // DateTimeOffset.Equals compares the instant only, so the same moment in another
            // offset is not a change and the stored offset stays as it was.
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

      private IssueFieldTemplateContentType contentTypeField;

      public IssueFieldTemplateContentType ContentType
      {
         get { return this.contentTypeField; }
         set
         {
            // Enums compare by underlying value, so two names that share a number count as no
            // change.
            if (this.contentTypeField == value)
            {
               return;
            }

            this.contentTypeField = value;
            // PropertiesToPrint is raised before ContentType, so listeners rebuilding the summary
            // see the new value already stored.
            RaisePropertyChanged(nameof(PropertiesToPrint));
            RaisePropertyChanged(nameof(ContentType));
         }
      }

      private IssueFieldTemplateDataType dataTypeField;

      public IssueFieldTemplateDataType DataType
      {
         get { return this.dataTypeField; }
         set
         {
            if (this.dataTypeField == value)
            {
               return;
            }

            this.dataTypeField = value;
            RaisePropertyChanged(nameof(DataType));
         }
      }

      private bool isMandatoryField;

      public bool IsMandatory
      {
         get { return this.isMandatoryField; }
         set
         {
            if (this.isMandatoryField == value)
            {
               return;
            }

            this.isMandatoryField = value;
            RaisePropertyChanged(nameof(IsMandatory));
         }
      }

      private string propertyField;

      public string Property
      {
         get { return this.propertyField; }
         set
         {
            // Ordinal: "Status" to "status" is a change. Like ContentType, a real change raises
            // PropertiesToPrint before Property.
            if (string.Equals(this.propertyField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.propertyField = value;
            RaisePropertyChanged(nameof(PropertiesToPrint));
            RaisePropertyChanged(nameof(Property));
         }
      }

      private string versionReferenceField;

      public string VersionReference
      {
         get { return this.versionReferenceField; }
         set
         {
            if (string.Equals(this.versionReferenceField, value, StringComparison.Ordinal))
            {
               return;
            }

            this.versionReferenceField = value;
            RaisePropertyChanged(nameof(VersionReference));
         }
      }

      private int sortField;

      public int Sort
      {
         get { return this.sortField; }
         set
         {
            // Plain int equality: moving from 3 to 3 raises nothing, while moving from 3 to 4
            // raises Sort once.
            if (this.sortField == value)
            {
               return;
            }

            this.sortField = value;
            RaisePropertyChanged(nameof(Sort));
         }
      }

      private IIssueFieldTemplateMetaData metaDataField;

      public IIssueFieldTemplateMetaData MetaData
      {
         get { return this.metaDataField; }
         set
         {
            // object.Equals returns true for the same reference or for two nulls, and otherwise
            // defers to the metadata object's own Equals. An equal but distinct instance therefore
            // keeps the old reference.
            if (Equals(this.metaDataField, value))
            {
               return;
            }

            this.metaDataField = value;
            RaisePropertyChanged(nameof(MetaData));
         }
      }

      private IReadOnlyCollection<string> tagsField;

      public IReadOnlyCollection<string> Tags
      {
         get { return this.tagsField; }
         set
         {
            // Reference equality for collections: a new collection with the same tags still counts
            // as a change and raises a notification.
            if (Equals(this.tagsField, value))
            {
               return;
            }

            this.tagsField = value;
            RaisePropertyChanged(nameof(Tags));
         }
      }

      private IssueFieldTemplateFieldBox fieldBoxField;

      public IssueFieldTemplateFieldBox FieldBox
      {
         get { return this.fieldBoxField; }
         set
         {
            // The default comparer applies the type's own Equals and also copes with null.
            if (EqualityComparer<IssueFieldTemplateFieldBox>.Default.Equals(this.fieldBoxField, value))
            {
               return;
            }

            this.fieldBoxField = value;
            RaisePropertyChanged(nameof(FieldBox));
         }
      }

      #endregion
      #region ISynchronizableEntity

      /// <summary>
      /// FieldBox is not copied here, so it keeps whatever was set locally across syncs.
      /// </summary>
      public void UpdateFrom(IIssueFieldTemplate entity)
      {
         // The copy order fixes the notification order. If a sync changes both ContentType and
         // Property, listeners receive PropertiesToPrint twice, once before each property's own
         // notification.
         CreatedDate = entity.CreatedDate;
         ReceivedDate = entity.ReceivedDate;
         ContentType = entity.ContentType;
         DataType = entity.DataType;
         IsMandatory = entity.IsMandatory;
         Property = entity.Property;
         VersionReference = entity.VersionReference;
         Sort = entity.Sort;
         MetaData = entity.MetaData;
         // The source's collection reference is stored as is, so both entities share it, and later
         // edits to its contents go unseen here.
         Tags = entity.Tags;
      }

      /// <summary>
      /// Explicit IEntity member forwarding to the inherited Id, matching the other synchronizable
      /// entities.
      /// </summary>
      string IEntity.Id => Id;

      #endregion

      #region BaseEntity

      /// <summary>
      /// A new array is built on every read, so each read sees current values. For example, with
      /// Property "Status" the pairs are ("ContentType", the enum member name) and ("Property",
      /// "Status").
      /// </summary>
      protected override IEnumerable<(string, string)> PropertiesToPrint
      {
         // ContentType.ToString() gives the enum member name. A null Property prints as a null
         // entry.
         get { return new[] {(nameof(ContentType), ContentType.ToString()), (nameof(Property), Property)}; }
      }

      #endregion
   }
}
