/*
 * Immutable value types describe a searchable field: its type, identifiers, display property and
 * owning entity type. They can carry optional preset information or a fixed list of values.
 */
using System;
using System.Collections.Generic;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
  public readonly struct FieldTemplate
  {
    public FieldTemplate(
        FieldType fieldType,
        string id,
        string versionReference,
        string property,
        Type parentEntityType,
        PresetInfo? presetInfo = null,
        StaticValues? staticValues = null)
    {
      FieldType = fieldType;
      Id = id;
      VersionReference = versionReference;
      Property = property;
      ParentEntityType = parentEntityType;
      PresetInfo = presetInfo;
      // Both optional parts stay null when omitted, so readers must check HasValue.
      StaticValues = staticValues;
    }

    public FieldType FieldType { get; }
    public string Id { get; }
    public string VersionReference { get; }
    public string Property { get; }
    public Type ParentEntityType { get; }
    public PresetInfo? PresetInfo { get; }
    public StaticValues? StaticValues { get; }

    /// <summary>
    /// For example, with Id "f1" and Property "Name" this returns "FieldTemplate { Id = f1,
    /// Property = Name }"; the doubled braces produce literal braces.
    /// </summary>
    public override string ToString()
    {
      return $"{GetType().Name} {{ Id = {Id}, Property = {Property} }}";
    }
  }

  public readonly struct PresetInfo
  {
    public PresetInfo(string presetId, int presetListValueDepth)
    {
      PresetId = presetId;
      PresetListValueDepth = presetListValueDepth;
    }

    public string PresetId { get; }
    public int PresetListValueDepth { get; }
  }

  public readonly struct StaticValues
  {
    public StaticValues(IEnumerable<string> values)
    {
      // Stores the sequence reference as given, without copying, so a lazy or mutable source is
      // read each time Values is enumerated.
      Values = values;
    }

    public IEnumerable<string> Values { get; }
  }
}
