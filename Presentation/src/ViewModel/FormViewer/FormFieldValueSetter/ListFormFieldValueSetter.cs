/*
 * Records the selected path of a list field and keeps its child list fields consistent with it.
 * Setting a value finds the preset at the top of the template's parent chain and builds history
 * metadata from the preset id, full path and end value. The update is skipped when both value and
 * metadata match the latest history. Otherwise each immediate child is cleared first, and then the
 * new entry is added. Clearing recurses through all descendants and commits only a session it
 * created itself. Parent-child links come from trees rebuilt from every field template on each
 * lookup.
 */
using Business.Contract.Extension.Model.Form;
using Business.Contract.Extension.Model.Preset;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Service.Form;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Extension.Entity.Form;
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ListFormFieldValueSetter : BaseFormFieldValueSetter<IEnumerable<string>>
    {
        public ListFormFieldValueSetter(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
            Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }


        public override async Task<bool> ClearFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            IEnumerable<FormFieldWrapper> allFormFields,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null,
            IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            // Only a call made without a session creates one and later commits it. The recursive
            // calls below pass that session on, so they never commit, and the clears for the whole
            // subtree land in one commit.
            var autoCommitSession = formFieldValueSetterSession == null;
            if (formFieldValueSetterSession == null)
            {
                formFieldValueSetterSession = FormFieldValueSetterSessionFactory();
            }

            var result = await base.ClearFieldValueAsync(form, formField, allFormFields, dataInputInfo, computationInfo, formFieldValueSetterSession);

            var immediateChildrenFormFields = GetImmediateChildrenFormFields(formField, allFormFields);
            foreach (var immediateChild in immediateChildrenFormFields)
            {
                // The recursive clear always runs, because the call comes before the OR. Its
                // result is ORed with the result so far, so the method yields true if the field or
                // any descendant reported a change. For example, base false, then first child true
                // and second child false, gives true.
                var childResult = result;
                result = await ClearFieldValueAsync(form, immediateChild, allFormFields, dataInputInfo, computationInfo, formFieldValueSetterSession);
                result = childResult || result;
            }

            if (autoCommitSession)
            {
                await formFieldValueSetterSession.CommitAsync();
            }

            return result;
        }

        public override async Task<bool> SetFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            IEnumerable<FormFieldWrapper> allFormFields,
            IEnumerable<string> valuePath,
            IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession,
            IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.List);

            var formFieldTemplate = formField.FormFieldTemplate;
            // The path must be non-null and non-empty, since Last() throws on an empty sequence.
            // Only the last element becomes the stored value; the full list goes into the
            // metadata.
            valuePath.AssertNotNull(nameof(valuePath));
            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, ValuePath: {string.Join("/", valuePath)}]");

            var valuePathList = valuePath.ToList();
            var lastFullPath = valuePathList.Last();

            // for referenced preset scenario, find the source preset
            IListPreset preset = null;
            // Walks up the parent chain while each template's metadata is list metadata, keeping
            // the preset of the last one reached. For a child C under P under R, all list fields,
            // R's preset is used even if C has its own. A null preset on R fails the assertion
            // below.
            var listFieldTemplateMetaData = formFieldTemplate.MetaData as IListFieldTemplateMetaData;
            while (listFieldTemplateMetaData != null)
            {
                preset = listFieldTemplateMetaData.Preset;
                listFieldTemplateMetaData = listFieldTemplateMetaData.ParentFormFieldTemplate?.MetaData as IListFieldTemplateMetaData;
            }
            
            preset.AssertNotNull(nameof(preset));
            // The success flag is ignored, so the out value is passed to the metadata whether or
            // not the lookup succeeded.
            preset.TryGetListPresetEndValue(valuePath, out var presetEndValue);

            var valueAsString = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, lastFullPath);

            // computationInfo is not part of list history metadata.
            var newMeta = FormFieldHistoryMetaDataFactory.CreateListFormFieldHistoryMetaData(preset.Id,
                valuePathList,
                presetEndValue,
                dataInputInfo);


            // This check runs before any child is touched. Re-selecting the same path with the
            // same metadata leaves the child fields unchanged.
            var isLatestValueHasSameValue = AreSameFieldHistoryValue(formField.LatestFormFieldHistory, valueAsString);
            if (isLatestValueHasSameValue)
            {
                if (AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newMeta))
                {
                    Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
                    return false;
                }
            }

            // Children are cleared into the same session before this field's entry is added. With
            // a non-null session these clears do not commit.
            var immediateChildrenFormFields = GetImmediateChildrenFormFields(formField, allFormFields);
            foreach (var immediateChild in immediateChildrenFormFields)
            {
                await ClearFieldValueAsync(form, immediateChild, allFormFields, dataInputInfo, computationInfo, formFieldValueSetterSession);
            }

            var formFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, valueAsString, newMeta);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryInfo, false);

            return true;
        }

        private IList<FormFieldWrapper> GetImmediateChildrenFormFields(FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields)
        {
            // ToDictionary throws if two wrappers share a template id. The first tree that
            // contains the field's template is used. A field found in no tree has no children, so
            // the result is an empty list.
            var wrappersByFieldTemplateId = allFormFields.ToDictionary(w => w.FormFieldTemplate.Id, w => w);
            var trees = allFormFields.Select(w => w.FormFieldTemplate).BuildListFieldTrees().ToList();
            TreeNode<IFormFieldTemplate> currentNode = null;
            foreach (var tree in trees)
            {
                var treeNode = tree.FindTreeNode(t => t.Data.Id == formField.FormFieldTemplate.Id);
                if (treeNode != null)
                {
                    currentNode = treeNode;
                    break;
                }
            }

            if (currentNode == null)
            {
                return new List<FormFieldWrapper>();
            }

            return currentNode.Children.Select(n => wrappersByFieldTemplateId[n.Data.Id]).ToList();
        }

        /// <summary>
        /// Runs the base comparison first, then requires the preset id, end value and items to
        /// match. Items compare in order, so [A, B] and [B, A] differ. Missing items count as
        /// empty, so null items equal an empty list.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentListFormFieldHistoryMetaData = currentFormFieldHistoryMetaData as IListFormFieldHistoryMetaData;
            var newListFormFieldHistoryMetaData = newFormFieldHistoryMetaData as IListFormFieldHistoryMetaData;

            if (currentListFormFieldHistoryMetaData?.PresetId != newListFormFieldHistoryMetaData?.PresetId)
            {
                return false;
            }
            if (currentListFormFieldHistoryMetaData?.Value != newListFormFieldHistoryMetaData?.Value)
            {
                return false;
            }

            var currentItems = currentListFormFieldHistoryMetaData?.Items ?? Enumerable.Empty<string>();
            var newItems = newListFormFieldHistoryMetaData?.Items ?? Enumerable.Empty<string>();

            return currentItems.SequenceEqual(newItems);
        }
    }
}
