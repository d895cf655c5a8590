/*
 * Provides synchronizable templates for the fields shown in an issue header. The abstract base
 * carries the field type, and the attribute variant adds which attribute is shown. Each layer's
 * UpdateFrom copies its own properties, and the derived one calls the base first.
 */
using System;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Common.Item.Template;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  internal abstract class BaseIssueHeaderDisplayFieldTemplate:BaseEntity,IIssueHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueHeaderDisplayFieldTemplate>
  {
    private HeaderDisplayFieldType _fieldType;

    public BaseIssueHeaderDisplayFieldTemplate(string id):base(id)
    {
    }

    public HeaderDisplayFieldType FieldType
    {
      get => _fieldType;
      set
      {
        if (_fieldType==value) return;
        _fieldType = value;
        RaisePropertyChanged();
      }
    }
    public void UpdateFrom(IIssueHeaderDisplayFieldTemplate entity)
    {
      FieldType = entity.FieldType;
    }

    string IEntity.Id => base.Id;
  }

  internal class IssueAttributeHeaderDisplayFieldTemplate:BaseIssueHeaderDisplayFieldTemplate,IIssueAttributeHeaderDisplayFieldTemplate
  {
    private IssueHeaderDisplayAttribute _attribute;
    public IssueAttributeHeaderDisplayFieldTemplate(string id):base(id)
    {
      
    }

    public IssueHeaderDisplayAttribute Attribute 
    { 
      get => _attribute; 
      set
      {
        if (_attribute == value) return;
        _attribute=value;
        RaisePropertyChanged();
      }
    }
    /// <summary>
    /// Hides the base method rather than overriding it. A call made through the base type or
    /// through ISynchronizableEntity&lt;IIssueHeaderDisplayFieldTemplate&gt; copies only FieldType
    /// and leaves Attribute unchanged.
    /// </summary>
    public new void UpdateFrom(IIssueAttributeHeaderDisplayFieldTemplate entity)
    {
      base.UpdateFrom(entity);
      Attribute = entity.Attribute;
    }

    string IEntity.Id => base.Id;
  }
}
