/*
 * Converts a stored Realm computation template into a business ComputationTemplate. Cell
 * attributes are split into input and output lists, the spreadsheet data URL is decoded lazily
 * into a stream, and the referenced spreadsheet presets are looked up in the same Realm and
 * converted. When the returned unresolved entity is resolved, it synchronizes the template and
 * then waits for each collected preset to resolve.
 */
using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Preset;
using Business.Model.Entity.IsComputedField;
using Business.Model.EntityConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.ComputedField;
using Data.RealmDatabase.Model.Preset;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Model.Converter.EntityConverter.IsComputedField
{
  internal class RealmComputationTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmComputationTemplate, IComputationTemplate>
  {
    private readonly IEnumConverter<Contract.Model.ItemType> _itemTypeEnumConverter;
    private readonly Model.EntityConverter.IEntityConverter<RealmPreset, Contract.Model.Preset.IPreset> _presetEntityConverter;

    public RealmComputationTemplateManagedEntityConverter(
      IEntitySynchronizer<IComputationTemplate> entitySynchronizer,
      IEnumConverter<Contract.Model.ItemType> itemTypeEnumConverter,
      Model.EntityConverter.IEntityConverter<RealmPreset, Contract.Model.Preset.IPreset> presetEntityConverter)
      : base(entitySynchronizer)
    {
      itemTypeEnumConverter.AssertNotNull(nameof(itemTypeEnumConverter));
      presetEntityConverter.AssertNotNull(nameof(presetEntityConverter));

      _itemTypeEnumConverter = itemTypeEnumConverter;
      _presetEntityConverter = presetEntityConverter;
    }

    protected override IUnresolvedEntity<IComputationTemplate> DoConversion(RealmComputationTemplate data, IConversionContext conversionContext, System.Func<IComputationTemplate, System.Func<System.Func<Task>, IUnresolvedEntity<IComputationTemplate>>> unresolvedEntityFactory)
    {
      data.AssertNotNull(nameof(data));

      var entity = Create(data);

      var unresolvedEntityFactoryFunc = unresolvedEntityFactory(entity);

      // A missing spreadsheet is replaced by an empty string, so the lazy decoder never receives
      // null.
      var spreadSheetBase64String = data.Spreadsheet ?? string.Empty;

      // Decoding runs only on the first read of Value, and Lazy caches that one Stream for later
      // reads.
      entity.LazySpreadsheet = new System.Lazy<Stream>(() => spreadSheetBase64String.FromDataURLToByteStream());

      var unresolvedPresets = new System.Collections.Generic.List<IUnresolvedEntity<Contract.Model.Preset.IPreset>>();
      var spreadsheetPresets = new System.Collections.Generic.List<ISpreadsheetPreset>();
      // The list is attached before it is filled, and the entity holds the same instance, so
      // presets added below are visible through it.
      entity.SpreadsheetPresets = spreadsheetPresets;

      if (data.SpreadSheetPresetIds != null)
      {
        foreach (var presetId in data.SpreadSheetPresetIds)
        {
          // Each id is looked up by primary key in the Realm that owns the template record.
          var realmPreset = data.Realm.Find<RealmPreset>(presetId);
          var unresolvedPreset = _presetEntityConverter.Convert(realmPreset, conversionContext);

          // Presets that are not spreadsheet presets are converted and then dropped: they are
          // neither exposed on the entity nor resolved.
          if (unresolvedPreset.Entity is ISpreadsheetPreset spreadsheetPreset)
          {
            unresolvedPresets.Add(unresolvedPreset);
            spreadsheetPresets.Add(spreadsheetPreset);
          }
        }
      }

      return unresolvedEntityFactoryFunc(() =>
      {
        entity.SynchronizeThrough(Synchronizer);

        // The template is synchronized before its presets resolve. The returned task completes
        // once all collected presets have resolved, or at once if none were collected.
        return Task.WhenAll(unresolvedPresets.Select(x => x.ResolveAsync()));
      });
    }

    protected override string GetId(RealmComputationTemplate data)
    {
      return data.Id;
    }

    private Model.Entity.IsComputedField.ComputationTemplate Create(RealmComputationTemplate data)
    {
      var entity = new Model.Entity.IsComputedField.ComputationTemplate(data.Id)
      {
        Inputs = data.CellAttributes
          .Where(a => a.MappingType == RealmComputationCellAttributeMappingType.Input)
          .ToList()
          .Select(Create)
          .ToList(),
        Outputs = data.CellAttributes
          .Where(a => a.MappingType == RealmComputationCellAttributeMappingType.Output)
          .ToList()
          .Select(Create)
          .ToList(),
        CreatedDate = data.CreatedDate,
        ReceivedDate = data.ReceivedDate,
        ItemTemplateId = data.ItemTemplateId,
        ItemType = _itemTypeEnumConverter.FromString(data.ItemType),
      };

      return entity;
    }

    private Model.Entity.IsComputedField.ComputationCellAttribute Create(RealmComputationCellAttribute data)
    {
      return new Model.Entity.IsComputedField.ComputationCellAttribute
      {
        CellAddress = data.CellAddress,
        FieldVersionReference = data.FieldVersionReference,
        WorksheetName = data.WorksheetName,
      };
    }
  }
}
