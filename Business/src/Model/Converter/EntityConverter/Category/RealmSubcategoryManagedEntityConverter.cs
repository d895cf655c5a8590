/*
 * Converts a stored Realm subcategory into a business Subcategory, copying scalar fields and
 * converting its parent category through the injected category converter. The returned unresolved
 * entity defers work: it first resolves the parent category and only then registers the
 * subcategory with its synchronizer.
 */
using Business.Contract.Model.Category;
using Business.Model.EntityConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Category;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using System.Threading.Tasks;

namespace Business.Model.Converter.EntityConverter.Category
{
  internal class RealmSubcategoryManagedEntityConverter : AbstractManagedEntityConverter<RealmSubcategory, ISubcategory>
  {
    private readonly IEntityConverter<RealmCategory, ICategory> _categoryEntityConverter;
    private readonly IEnumConverter<SubcategoryType> _subcategoryTypeEnumConverter;

    public RealmSubcategoryManagedEntityConverter(
      IEntitySynchronizer<ISubcategory> subcategorySynchronizer,
      IEntityConverter<RealmCategory, ICategory> categoryEntityConverter,
      IEnumConverter<SubcategoryType> subcategoryTypeEnumConverter)
      : base(subcategorySynchronizer)
    {
      categoryEntityConverter.AssertNotNull(nameof(categoryEntityConverter));
      subcategoryTypeEnumConverter.AssertNotNull(nameof(subcategoryTypeEnumConverter));

      _categoryEntityConverter = categoryEntityConverter;
      _subcategoryTypeEnumConverter = subcategoryTypeEnumConverter;
    }

    protected override IUnresolvedEntity<ISubcategory> DoConversion(RealmSubcategory data, IConversionContext conversionContext, System.Func<ISubcategory, System.Func<System.Func<Task>, IUnresolvedEntity<ISubcategory>>> unresolvedEntityFactory)
    {
      data.AssertNotNull(nameof(data));

      var entity = Create(data);

      var unresolvedEntityFactoryFunc = unresolvedEntityFactory(entity);

      // The parent is converted with the same conversion context, and its entity is attached right
      // away, so the subcategory references it even before resolution runs.
      var unresolvedCategory = _categoryEntityConverter.Convert(data.Category, conversionContext);
      entity.Category = unresolvedCategory.Entity;

      return unresolvedEntityFactoryFunc(async () =>
      {
        // Awaiting the parent first makes sure the category has finished its own resolution before
        // this subcategory is synchronized.
        await unresolvedCategory.ResolveAsync();

        entity.SynchronizeThrough(Synchronizer);
      });
    }

    protected override string GetId(RealmSubcategory data)
    {
      return data.Id;
    }

    private Model.Entity.Category.Subcategory Create(RealmSubcategory data)
    {
      return new Model.Entity.Category.Subcategory(data.Id)
      {
        Sort = data.Sort,
        CreatedDate = data.CreatedDate,
        ReceivedDate = data.ReceivedDate,
        Title = data.Title,
        Code = data.Code,
        SubcategoryType = _subcategoryTypeEnumConverter.FromString(data.Type),
      };
    }
  }
}
