/*
 * Stores a list of deep-link contexts under one storage key and reads it back. On save, each
 * context is matched against six context interfaces in a fixed order and becomes an entry with a
 * type tag and a config object, built from a private mapper class that copies the interface's
 * values. On restore, the stored JSON is handed to a converter that is given this instance as its
 * factory, and From turns each tag and config back into a mapper, which also serves as the
 * restored context. Entries with an unknown tag come back as null and are filtered out. A missing
 * key or any exception during restore yields an empty sequence, and the exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Common.Contract.JsonConverter;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.JsonConverter;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Presentation.Contract.Service.DeepLink;
using Presentation.Contract.Service.DeepLink.Context;

namespace Presentation.Implementation.Presentation.Service.DeepLink
{
    /// <summary>
    /// Persists pending deep-link contexts as a JSON array of { type, config } pairs under one
    /// storage key, and rebuilds them through the IJsonTypeConfigFactory From method.
    /// </summary>
    public class DeepLinkContextPersister : IDeepLinkContextPersister, IJsonTypeConfigFactory<IDeepLinkContext>
    {
        /// <summary>
        /// Root of every mapper. It holds the attributes under the "attributes" key and defaults
        /// them to an empty sequence, so a restored context whose config lacks that key still has
        /// non-null Attributes.
        /// </summary>
        private abstract class BaseDeepLinkContextJsonMapper : IDeepLinkContext
        {
            [JsonProperty("attributes")]
            public IEnumerable<IDeepLinkAttribute> Attributes { get; set; } = Enumerable.Empty<IDeepLinkAttribute>();
        }

        /// <summary>
        /// Adds the "projectId" and "projectCode" keys shared by all six concrete mappers;
        /// ProjectDeepLinkContextJsonMapper stores only these and the attributes.
        /// </summary>
        private abstract class BaseProjectDeepLinkContextJsonMapper : BaseDeepLinkContextJsonMapper
        {
            [JsonProperty("projectId")]
            public string ProjectId { get; set; }

            [JsonProperty("projectCode")]
            public string ProjectCode { get; set; }
        }

        private class ProjectDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IProjectDeepLinkContext
        {
            /// <summary>
            /// The tag is the interface name, such as "IProjectDeepLinkContext". It is written as
            /// "type" on save and compared in From on restore. Renaming the interface changes the
            /// tag, so entries saved under the old name would restore as null and be dropped.
            /// </summary>
            public static string MapperType => nameof(IProjectDeepLinkContext);

            /// <summary>
            /// Copies the interface's values into a mapper, so that the config object written on
            /// save carries the JsonProperty-annotated keys.
            /// </summary>
            public static ProjectDeepLinkContextJsonMapper From(IProjectDeepLinkContext context)
                => new ProjectDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId
                };
        }

        private class PlanViewerDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IPlanViewerDeepLinkContext
        {
            public static string MapperType => nameof(IPlanViewerDeepLinkContext);

            /// <summary>
            /// Each concrete mapper adds one id under its own key. These key names and the
            /// MapperType tags together form the stored format, so changing either affects entries
            /// that are already saved.
            /// </summary>
            [JsonProperty("drawingId")]
            public string DrawingId { get; set; }

            public static PlanViewerDeepLinkContextJsonMapper From(IPlanViewerDeepLinkContext context)
                => new PlanViewerDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId,
                    DrawingId = context.DrawingId
                };
        }

        private class IssueDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IIssueDeepLinkContext
        {
            public static string MapperType => nameof(IIssueDeepLinkContext);

            [JsonProperty("issueId")]
            public string IssueId { get; set; }

            public static IssueDeepLinkContextJsonMapper From(IIssueDeepLinkContext context)
                => new IssueDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId,
                    IssueId = context.IssueId
                };
        }

        private class ProcessDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IProcessDeepLinkContext
        {
            public static string MapperType => nameof(IProcessDeepLinkContext);

            [JsonProperty("processId")]
            public string ProcessId { get; set; }

            public static ProcessDeepLinkContextJsonMapper From(IProcessDeepLinkContext context)
                => new ProcessDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId,
                    ProcessId = context.ProcessId
                };
        }

        private class FormDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IFormDeepLinkContext
        {
            public static string MapperType => nameof(IFormDeepLinkContext);

            [JsonProperty("formId")]
            public string FormId { get; set; }

            public static FormDeepLinkContextJsonMapper From(IFormDeepLinkContext context)
                => new FormDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId,
                    FormId = context.FormId
                };
        }

        private class ItemFinderDeepLinkContextJsonMapper : BaseProjectDeepLinkContextJsonMapper,
            IItemFinderDeepLinkContext
        {
            public static string MapperType => nameof(IItemFinderDeepLinkContext);

            [JsonProperty("subcategoryId")]
            public string SubcategoryId { get; set; }

            public static ItemFinderDeepLinkContextJsonMapper From(IItemFinderDeepLinkContext context)
                => new ItemFinderDeepLinkContextJsonMapper
                {
                    Attributes = context.Attributes,
                    ProjectCode = context.ProjectCode,
                    ProjectId = context.ProjectId,
                    SubcategoryId = context.SubcategoryId
                };
        }

        /// <summary>
        /// One key holds the whole list, so each save replaces the full array rather than appending
        /// to it.
        /// </summary>
        private const string _deepLinkContextPersisterStorageKey = "DeepLinkContextPersisterStorageKey";
        private readonly ILogger _logger;
        private readonly IStorageService<string, string> _storageService;

        public DeepLinkContextPersister(ILogger logger, IStorageService<string, string> storageService)
        {
            logger.AssertNotNull(nameof(logger));
            storageService.AssertNotNull(nameof(storageService));

            _logger = logger;
            _storageService = storageService;
        }

        /// <summary>
        /// Resolves to an empty sequence when the key is absent or when any step throws; the
        /// exception is logged rather than rethrown.
        /// </summary>
        public Task<IEnumerable<IDeepLinkContext>> RestoreContextsAsync()
            => Task.Run(async () =>
            {
                try
                {
                    var contextsExists = await _storageService.ContainsAsync(_deepLinkContextPersisterStorageKey);
                    if (!contextsExists)
                    {
                        return Enumerable.Empty<IDeepLinkContext>();
                    }

                    var json = await _storageService.RestoreAsync(_deepLinkContextPersisterStorageKey);

                    // The converter receives this instance as its factory, so restoring depends on
                    // the tags that From recognizes.
                    var typeConfigJsonConverter = new JsonTypeConfigJsonConverter<IDeepLinkContext>(this);
                    var jsonConverter = new JsonSerializerSettings
                    {
                        Converters = new List<JsonConverter>
                        {
                            typeConfigJsonConverter
                        }
                    };

                    // A null entry comes from From rejecting a tag, for example an entry saved as
                    // "Unknown" with a null config. ToList materializes the filtered list inside
                    // the try block, so errors raised here are caught and logged.
                    return JsonConvert.DeserializeObject<List<IDeepLinkContext>>(json, jsonConverter)
                        .Where(ctx => ctx != null)
                        .ToList();
                }
                catch (Exception exc)
                {
                    _logger.Error(exc);
                }
                return Enumerable.Empty<IDeepLinkContext>();
            });

        /// <summary>
        /// Always overwrites the whole stored list with the given contexts. Unlike restore,
        /// exceptions are not caught here; they fault the returned Task.
        /// </summary>
        public Task SaveContextsAsync(IEnumerable<IDeepLinkContext> deepLinkContexts)
            => Task.Run(async () =>
            {
                // Select is lazy, so the two mapping calls run while SerializeObject enumerates
                // it. For example, a form context becomes an object with type
                // "IFormDeepLinkContext" and a config holding formId, projectId, projectCode and
                // attributes.
                var deepLinkContextMapping = deepLinkContexts
                    .Select(ctx => new
                    {
                        type = GetMappingType(ctx),
                        config = GetMappingConfig(ctx)
                    });

                var json = JsonConvert.SerializeObject(deepLinkContextMapping);
                await _storageService.RemoveAsync(_deepLinkContextPersisterStorageKey);
                await _storageService.SaveAsync(_deepLinkContextPersisterStorageKey, json);
            });

        /// <summary>
        /// The first matching case wins. A context that implements several of these interfaces is
        /// tagged by the earliest one in this order, and GetMappingConfig uses the same order so
        /// that the tag and the config agree. A context matching no case is tagged "Unknown", which
        /// From does not accept.
        /// </summary>
        private static string GetMappingType(IDeepLinkContext deepLinkContext)
        {
            switch (deepLinkContext)
            {
                case IItemFinderDeepLinkContext _:
                    return ItemFinderDeepLinkContextJsonMapper.MapperType;
                case IFormDeepLinkContext _:
                    return FormDeepLinkContextJsonMapper.MapperType;
                case IProcessDeepLinkContext _:
                    return ProcessDeepLinkContextJsonMapper.MapperType;
                case IIssueDeepLinkContext _:
                    return IssueDeepLinkContextJsonMapper.MapperType;
                case IPlanViewerDeepLinkContext _:
                    return PlanViewerDeepLinkContextJsonMapper.MapperType;
                case IProjectDeepLinkContext _:
                    return ProjectDeepLinkContextJsonMapper.MapperType;
            }

            return "Unknown";
        }

        /// <summary>
        /// Mirrors GetMappingType case for case; an unmatched context gets null, which is
        /// serialized as a null config.
        /// </summary>
        private static BaseDeepLinkContextJsonMapper GetMappingConfig(IDeepLinkContext deepLinkContext)
        {
            switch (deepLinkContext)
            {
                case IItemFinderDeepLinkContext ifdlContext:
                    return ItemFinderDeepLinkContextJsonMapper.From(ifdlContext);
                case IFormDeepLinkContext formDlContext:
                    return FormDeepLinkContextJsonMapper.From(formDlContext);
                case IProcessDeepLinkContext processDlContext:
                    return ProcessDeepLinkContextJsonMapper.From(processDlContext);
                case IIssueDeepLinkContext issueDlContext:
                    return IssueDeepLinkContextJsonMapper.From(issueDlContext);
                case IPlanViewerDeepLinkContext pvDlContext:
                    return PlanViewerDeepLinkContextJsonMapper.From(pvDlContext);
                case IProjectDeepLinkContext projectDlContext:
                    return ProjectDeepLinkContextJsonMapper.From(projectDlContext);
            }

            return null;
        }

        /// <summary>
        /// Chooses an empty mapper by exact, case-sensitive comparison of the tag; an unrecognized
        /// or null tag returns null before the config is read.
        /// </summary>
        public IDeepLinkContext From(string type, JToken config)
        {
            object deepLinkObject;

            if (type == ProjectDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new ProjectDeepLinkContextJsonMapper();
            }
            else if (type == PlanViewerDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new PlanViewerDeepLinkContextJsonMapper();
            }
            else if (type == IssueDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new IssueDeepLinkContextJsonMapper();
            }
            else if (type == ProcessDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new ProcessDeepLinkContextJsonMapper();
            }
            else if (type == FormDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new FormDeepLinkContextJsonMapper();
            }
            else if (type == ItemFinderDeepLinkContextJsonMapper.MapperType)
            {
                deepLinkObject = new ItemFinderDeepLinkContextJsonMapper();
            }
            else
            {
                return null;
            }

            // The JToken is turned back into JSON text, and PopulateObject fills the mapper's
            // properties by their JsonProperty names. Keys missing from the config leave the
            // defaults, such as null ids or the empty attributes sequence.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(config), deepLinkObject);

            // Each mapper implements IDeepLinkContext through its base class, so this cast
            // succeeds in all six branches.
            return deepLinkObject as IDeepLinkContext;
        }
    }
}
