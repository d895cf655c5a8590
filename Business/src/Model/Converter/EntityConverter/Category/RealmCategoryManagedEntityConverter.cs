/*
 * Builds a business Category from a stored Realm category. It returns the Category as an
 * unresolved entity whose resolution step registers it with the category synchronizer.
 */
using Business.Contract.Model.Category;
using Business.Model.EntityConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Category;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using System.Threading.Tasks;

namespace Business.Model.Converter.EntityConverter.Category
{
  internal class RealmCategoryManagedEntityConverter : AbstractManagedEntityConverter<RealmCategory, ICategory>
  {
    public RealmCategoryManagedEntityConverter(
      IEntitySynchronizer<ICategory> categorySynchronizer)
      : base(categorySynchronizer)
    {
    }

    protected override IUnresolvedEntity<ICategory> DoConversion(RealmCategory data, IConversionContext conversionContext, System.Func<ICategory, System.Func<System.Func<Task>, IUnresolvedEntity<ICategory>>> unresolvedEntityFactory)
    {
      data.AssertNotNull(nameof(data));

      var entity = Create(data);

      // The base class supplies this factory; applying it to the entity yields a function that
      // takes the deferred resolution work.
      var unresolvedEntityFactoryFunc = unresolvedEntityFactory(entity);

      // Categories have nothing related to resolve, so the deferred step only synchronizes and
      // completes at once.
      return unresolvedEntityFactoryFunc(() =>
      {
        entity.SynchronizeThrough(Synchronizer);

        return Task.CompletedTask;
      });
    }

    protected override string GetId(RealmCategory data)
    {
      return data.Id;
    }

    private Model.Entity.Category.Category Create(RealmCategory data)
    {
      return new Model.Entity.Category.Category(data.Id)
      {
        CreatedDate = data.CreatedDate,
        ReceivedDate = data.ReceivedDate,
        Title = data.Title,
        Icon = data.Icon,
        Sort = data.Sort,
      };
    }
  }
}
