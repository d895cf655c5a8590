/*
 * Turns a field history record of one of three recognised kinds into a flat summary, serializes it
 * as indented JSON and shows it in a dismissable dialog with a single copy button. The generic
 * entry point dispatches by runtime type to one of three mapping overloads. Each overload picks
 * out creation data, selected template members, metadata and a reduced form of the raw value.
 * Unrecognised inputs show no dialog at all. Pressing the copy button puts the same JSON text that
 * was displayed onto the clipboard.
 */
using Business.Contract.Model;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Presentation.Contract.Service.Item.Field.History;
using ApplicationService.Contract.Dialog;
using Presentation.Resources.i18n;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Reactive.Linq;
using ApplicationService.Contract.Clipboard;
using Business.Contract.Service.Issue;

namespace Presentation.Implementation.Presentation.Service.Item.Field.History
{
    /// <summary>
    /// Holds no state beyond the dialog and clipboard services, so separate calls do not affect
    /// each other.
    /// </summary>
    public class FieldHistoryService : IFieldHistoryService
    {
        private readonly IDialogService _dialogService;
        private readonly IClipboardService<string> _clipboardService;

        public FieldHistoryService(IDialogService dialogService,
            IClipboardService<string> clipboardService)
        {
            dialogService.AssertNotNull(nameof(dialogService));
            clipboardService.AssertNotNull(nameof(clipboardService));

            _dialogService = dialogService;
            _clipboardService = clipboardService;
        }

        /// <summary>
        /// Returns without showing anything when the input is null or matches none of the supported
        /// history interfaces, because GetFieldHistoryInfo then returns null and the is-not pattern
        /// succeeds.
        /// </summary>
        public async Task ShowFieldHistoryInfoAsync<TFieldHistory>(TFieldHistory fieldHistory)
        {
            if (GetFieldHistoryInfo(fieldHistory) is not FieldHistoryInfo fieldHistoryInfo)
            {
                return;
            }

            // ReferenceLoopHandling.Ignore skips members that point back to an object already
            // being written, and NullValueHandling.Include keeps null properties in the output as
            // explicit nulls.
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                NullValueHandling = NullValueHandling.Include,
                Formatting = Formatting.Indented
            };
            // Enum values are written by name instead of by their numeric value.
            jsonSerializerSettings.Converters.Add(new StringEnumConverter());
            var json = JsonConvert.SerializeObject(fieldHistoryInfo, jsonSerializerSettings);
            // The dialog title is the class name and the message is the raw JSON, so what the user
            // sees is exactly what gets copied.
            var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder()
            {
                Title = nameof(FieldHistoryService),
                Message = json,
                IsDismissable = true,
                Buttons = new List<DialogButton>
                {
                    new DialogButton("copy")
                    {
                        // Observable.Return emits true once, so the copy button is enabled from
                        // the start and stays enabled.
                        IsEnabled = Observable.Return(true),
                        Style = DialogButton.DialogButtonStyle.Normal,
                        Title = Strings.ButtonCopyToClipboardTitle
                    }
                },
                Type = DialogConfiguration.DialogType.OptionPicker
            }.Build());
            // The null-conditional chain covers a null dialog result and a dismissal with no
            // button pressed; both skip the copy.
            if (dialogResult?.ButtonClicked?.Id == "copy")
            {
                await _clipboardService.ToClipboardAsync(json);
            }
        }

        /// <summary>
        /// Checks run in a fixed order, form history first, then issue history, then issue history
        /// info, so an object implementing more than one of these interfaces is mapped by the first
        /// match. Type patterns are false for null, so a null input reaches the final branch.
        /// </summary>
        private FieldHistoryInfo? GetFieldHistoryInfo<TFieldHistory>(TFieldHistory fieldHistory)
        {
            if (fieldHistory is IFormFieldHistory formFieldHistory)
            {
                return GetFieldHistoryInfo(formFieldHistory);
            }
            else if (fieldHistory is IIssueFieldHistory issueFieldHistory)
            {
                return GetFieldHistoryInfo(issueFieldHistory);
            }
            else if (fieldHistory is IIssueFieldHistoryInfo issueFieldHistoryInfo)
            {
                return GetFieldHistoryInfo(issueFieldHistoryInfo);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Dates are converted with ToString, so the JSON holds their text form; a missing creator
        /// user, team or received date gives null rather than an exception.
        /// </summary>
        private FieldHistoryInfo GetFieldHistoryInfo(IFormFieldHistory formFieldHistory)
        {
            // The template is copied into an anonymous object so only the listed members are
            // serialized, not its whole object graph. For RawValue, string and pass/fail values
            // are kept as they are, an image resource is reduced to an object carrying only its
            // Id, and any other history type gives null.
            return new FieldHistoryInfo
            {
                CreatedByUserId = formFieldHistory.CreatedByUser?.Id,
                CreatedByTeamId = formFieldHistory.CreatedByTeam?.Id,
                CreatedDate = formFieldHistory.CreatedDate.ToString(),
                ReceivedDate = formFieldHistory.ReceivedDate?.ToString(),
                IsSynchronized = formFieldHistory.IsSynchronized,
                FieldTemplate = new
                {
                    formFieldHistory.FormFieldTemplate.Id,
                    formFieldHistory.FormFieldTemplate.DataType,
                    formFieldHistory.FormFieldTemplate.ContentType,
                    formFieldHistory.FormFieldTemplate.IsMandatory,
                    formFieldHistory.FormFieldTemplate.FieldBoxes,
                    formFieldHistory.FormFieldTemplate.VersionReference,
                    formFieldHistory.FormFieldTemplate.Property,
                    formFieldHistory.FormFieldTemplate.Tags,
                    MetaData = ExtractFieldTemplateMetaData(formFieldHistory.FormFieldTemplate.MetaData)
                },
                MetaData = formFieldHistory.MetaData,
                RawValue = formFieldHistory switch
                {
                    IStringFormFieldHistory stringFormFieldHistory => stringFormFieldHistory.Value,
                    IImageFormFieldHistory imageFormFieldHistory => imageFormFieldHistory.Value is { } resource ? new { resource.Id } : null,
                    IPassFailNaFormFieldHistory passFailNaFormFieldHistory => passFailNaFormFieldHistory.Value,
                    _ => null
                }
            };
        }

        /// <summary>
        /// Mirrors the form mapping for issue history, except that the template exposes a single
        /// FieldBox rather than FieldBoxes and the value cases match the issue-specific string,
        /// image and pass/fail interfaces.
        /// </summary>
        private FieldHistoryInfo GetFieldHistoryInfo(IIssueFieldHistory issueFieldHistory)
        {
            return new FieldHistoryInfo
            {
                CreatedByUserId = issueFieldHistory.CreatedByUser?.Id,
                CreatedByTeamId = issueFieldHistory.CreatedByTeam?.Id,
                CreatedDate = issueFieldHistory.CreatedDate.ToString(),
                ReceivedDate = issueFieldHistory.ReceivedDate?.ToString(),
                IsSynchronized = issueFieldHistory.IsSynchronized,
                FieldTemplate = new
                {
                    issueFieldHistory.IssueFieldTemplate.Id,
                    issueFieldHistory.IssueFieldTemplate.DataType,
                    issueFieldHistory.IssueFieldTemplate.ContentType,
                    issueFieldHistory.IssueFieldTemplate.IsMandatory,
                    issueFieldHistory.IssueFieldTemplate.FieldBox,
                    issueFieldHistory.IssueFieldTemplate.VersionReference,
                    issueFieldHistory.IssueFieldTemplate.Property,
                    issueFieldHistory.IssueFieldTemplate.Tags,
                    MetaData = ExtractFieldTemplateMetaData(issueFieldHistory.IssueFieldTemplate.MetaData)
                },
                MetaData = issueFieldHistory.MetaData,
                RawValue = issueFieldHistory switch
                {
                    IStringIssueFieldHistory stringIssueFieldHistory => stringIssueFieldHistory.Value,
                    IImageIssueFieldHistory imageIssueFieldHistory => imageIssueFieldHistory.Value is { } resource ? new { resource.Id } : null,
                    IPassFailNaIssueFieldHistory passFailNaIssueFieldHistory => passFailNaIssueFieldHistory.Value,
                    _ => null
                }
            };
        }

        /// <summary>
        /// An info object carries no creation, receipt or synchronization data, so those fields are
        /// set to null and false. Because nulls are included, these keys still appear in the JSON.
        /// </summary>
        private FieldHistoryInfo GetFieldHistoryInfo(IIssueFieldHistoryInfo issueFieldHistoryInfo)
        {
            // A string value is shown as is. If the value is not a string, a stream factory
            // appears only as the text "Has stream" and is never invoked. Any other value type, or
            // a null value, gives null.
            return new FieldHistoryInfo
            {
                CreatedByUserId = null,
                CreatedByTeamId = null,
                CreatedDate = null,
                ReceivedDate = null,
                IsSynchronized = false,
                FieldTemplate = new
                {
                    issueFieldHistoryInfo.IssueFieldTemplate.Id,
                    issueFieldHistoryInfo.IssueFieldTemplate.DataType,
                    issueFieldHistoryInfo.IssueFieldTemplate.ContentType,
                    issueFieldHistoryInfo.IssueFieldTemplate.IsMandatory,
                    issueFieldHistoryInfo.IssueFieldTemplate.FieldBox,
                    issueFieldHistoryInfo.IssueFieldTemplate.VersionReference,
                    issueFieldHistoryInfo.IssueFieldTemplate.Property,
                    issueFieldHistoryInfo.IssueFieldTemplate.Tags,
                    MetaData = ExtractFieldTemplateMetaData(issueFieldHistoryInfo.IssueFieldTemplate.MetaData)
                },
                MetaData = issueFieldHistoryInfo.MetaData,
                RawValue = (issueFieldHistoryInfo as IIssueFieldHistoryInfo<string>)?.Value ??
                    ((issueFieldHistoryInfo as IIssueFieldHistoryInfo<System.Func<Stream>>)?.Value is not null ? "Has stream" : null)
            };
        }

        /// <summary>
        /// List template metadata becomes an anonymous object with MultiLine, SourceType and only
        /// the ids of the parent template and preset, so the referenced objects are not serialized
        /// in full. Any other metadata, including null, is returned as it is.
        /// </summary>
        private object? ExtractFieldTemplateMetaData(IFormFieldTemplateMetaData formFieldTemplateMetaData)
        {
            return formFieldTemplateMetaData is global::Business.Contract.Model.Form.Field.IListFieldTemplateMetaData listFormFieldTemplateMetaData ? new
            {
                listFormFieldTemplateMetaData.MultiLine,
                ParentFormFieldTemplateId = listFormFieldTemplateMetaData.ParentFormFieldTemplate?.Id,
                PresetId = listFormFieldTemplateMetaData.Preset?.Id,
                listFormFieldTemplateMetaData.SourceType
            } : formFieldTemplateMetaData;
        }

        /// <summary>
        /// Performs the same reduction for issue templates, using the IListFieldTemplateMetaData
        /// from the issue namespace, which is a different interface from the form one.
        /// </summary>
        private object? ExtractFieldTemplateMetaData(IIssueFieldTemplateMetaData issueFieldTemplateMetaData)
        {
            return issueFieldTemplateMetaData is global::Business.Contract.Model.Issue.Field.IListFieldTemplateMetaData listIssueFieldTemplateMetaData ? new
            {
                listIssueFieldTemplateMetaData.MultiLine,
                ParentIssueFieldTemplateId = listIssueFieldTemplateMetaData.ParentIssueFieldTemplate?.Id,
                PresetId = listIssueFieldTemplateMetaData.Preset?.Id,
                listIssueFieldTemplateMetaData.SourceType
            } : issueFieldTemplateMetaData;
        }

        /// <summary>
        /// Fixes the property names that appear in the JSON. The object-typed properties hold
        /// anonymous objects or original values, so their serialized shape depends on the runtime
        /// type.
        /// </summary>
        private struct FieldHistoryInfo
        {
            public string? CreatedByUserId { get; set; }
            public string? CreatedByTeamId { get; set; }
            public string? CreatedDate { get; set; }
            public string? ReceivedDate { get; set; }
            public bool IsSynchronized { get; set; }
            public object? FieldTemplate { get; set; }
            public object? MetaData { get; set; }
            public object? RawValue { get; set; }
        }
    }
}
