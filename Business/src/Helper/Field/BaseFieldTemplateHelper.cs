/*
 * Routes field-history serialization and extraction to one typed helper, chosen by the field
 * template's content type. A derived class supplies GetFieldContentType. The constructor indexes
 * the injected helpers by the content type each one handles. Both public methods resolve a helper
 * through GetHelper and pass their arguments on to it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Helper.Field;
using Common.Extension;

namespace Business.Helper.Field
{
    internal abstract class BaseFieldTemplateHelper<TFieldTemplate, TFieldHistory, TFieldContentType> : IFieldTemplateHelper<TFieldTemplate, TFieldHistory>
    {
        protected abstract TFieldContentType GetFieldContentType(TFieldTemplate fieldTemplate);

        private readonly IDictionary<TFieldContentType, ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TFieldContentType>> _helpers;

        protected BaseFieldTemplateHelper(IEnumerable<ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TFieldContentType>> helpers)
        {
            helpers.AssertNotNull(nameof(helpers));

            // ToDictionary throws if two helpers report the same HandlingFieldContentType, so each
            // content type can have only one registered helper.
            _helpers = helpers.ToDictionary(e => e.HandlingFieldContentType, e => e);
        }

        public string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value)
        {
            return GetHelper(fieldTemplate).SerializeFieldHistoryValue(fieldTemplate, value);
        }

        public bool TryExtractFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TFieldHistory fieldHistory, out TValue value)
        {
            return GetHelper(fieldTemplate).TryExtractFieldHistoryValue(fieldTemplate, fieldHistory, out value);
        }

        private IFieldTemplateHelper<TFieldTemplate, TFieldHistory> GetHelper(TFieldTemplate fieldTemplate)
        {
            var fieldContentType = GetFieldContentType(fieldTemplate);

            // A content type with no registered helper fails with an exception instead of falling
            // back to a default.
            if (!_helpers.TryGetValue(fieldContentType, out var helper))
            {
                throw new Exception($"No helper registered for field type: {fieldContentType}");
            }

            return helper;
        }
    }
}
