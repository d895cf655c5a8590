/*
 * Looks up the computation template attached to an issue or form template in the current project's
 * Realm database and returns it in resolved form. Both public overloads check their argument and
 * reduce it to an item type plus a template id, then share one private lookup. That lookup reads
 * and converts the stored entity on the project's Realm thread. Only after control has left that
 * thread does it await ResolveAsync on the converted result. A null result means no template is
 * stored for that type and id.
 */
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Service.ComputedField;
using Business.Context.Project;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.ComputedField;
using Realms;

namespace Business.Service.ComputedField
{
    internal class ComputedFieldService : IComputedFieldService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmComputationTemplate, IComputationTemplate> _computationTemplateEntityConverter;
        private readonly IEnumConverter<ItemType> _itemTypeEnumConverter;

        public ComputedFieldService(IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmComputationTemplate, IComputationTemplate> computationTemplateEntityConverter, IEnumConverter<ItemType> itemTypeEnumConverter)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            computationTemplateEntityConverter.AssertNotNull(nameof(computationTemplateEntityConverter));
            itemTypeEnumConverter.AssertNotNull(nameof(itemTypeEnumConverter));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _computationTemplateEntityConverter = computationTemplateEntityConverter;
            _itemTypeEnumConverter = itemTypeEnumConverter;
        }

        /// <summary>
        /// An issue template is looked up under ItemType.Issue and its own Id; a null argument
        /// fails the assertion before any database work.
        /// </summary>
        public Task<IComputationTemplate> GetComputationTemplateAsync(IIssueTemplate issueTemplate)
        {
            issueTemplate.AssertNotNull(nameof(issueTemplate));

            return GetComputationTemplateAsync(ItemType.Issue, issueTemplate.Id);
        }

        /// <summary>
        /// Same lookup as the issue overload, but under ItemType.Form, so an issue template and a
        /// form template that share an id never match each other's rows.
        /// </summary>
        public Task<IComputationTemplate> GetComputationTemplateAsync(IFormTemplate formTemplate)
        {
            formTemplate.AssertNotNull(nameof(formTemplate));

            return GetComputationTemplateAsync(ItemType.Form, formTemplate.Id);
        }

        private async Task<IComputationTemplate> GetComputationTemplateAsync(ItemType itemType, string templateId)
        {
            var unresolvedComputationTemplate = await _projectContextProvider.GetProjectContext(_businessContextManager)
                .ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    // Item types are stored as strings, so the enum is turned into its stored form
                    // through the injected converter before the query can compare it.
                    var itemTypeAsString = _itemTypeEnumConverter.ToString(itemType);

                    // A row matches only when both the type string and the template id are equal;
                    // if several rows match, only the first one returned is used.
                    var realmComputationTemplate = realm.All<RealmComputationTemplate>()
                        .Where(t => t.ItemType == itemTypeAsString && t.ItemTemplateId == templateId)
                        .FirstOrDefault();
                    if (realmComputationTemplate == null)
                    {
                        return null;
                    }

                    // The Realm object is converted while still on the Realm thread, because Realm
                    // objects are bound to the thread that read them; the conversion context is
                    // disposed as soon as this single conversion returns.
                    using (var cc = ConversionContext.CreateNew())
                    {
                        return _computationTemplateEntityConverter.Convert(realmComputationTemplate, cc);
                    }
                });

            // Null means no row matched, and it is passed straight to the caller instead of being
            // resolved.
            if (unresolvedComputationTemplate == null)
            {
                return null;
            }

            return await unresolvedComputationTemplate.ResolveAsync();
        }
    }
}
