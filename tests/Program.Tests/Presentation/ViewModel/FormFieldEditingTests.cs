/*
 * Checks that ticking an inline checkbox field in the form viewer ends in a form field history
 * write that carries the field box's value. A real CheckboxFormFieldValueSetter is wired to a
 * FormFieldServiceFormFieldValueSetterSession over a stubbed IFormFieldService. The path from view
 * model through setter and session to the service is therefore real code, and only the final
 * service call is inspected.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class FormFieldEditingTests
    {
        [Fact]
        public void TickingACheckboxSavesTheFieldBoxValueThroughTheFormFieldService()
        {
            var formFieldService = Stub<IFormFieldService>.Create();
            var form = Stub<IForm>.Create().Returns("get_Id", "form").Object;
            var template = Stub<IFormFieldTemplate>.Create().Returns("get_Id", "done").Returns("get_ContentType", FormFieldTemplateContentType.Checkbox)
                .Returns("get_FieldBoxes", new[] { new FormFieldTemplateFieldBox { Attributes = new FormFieldTemplateFieldBoxAttribute { Value = "yes" } } }).Object;
            var helper = Stub<IFormFieldTemplateHelper>.Create();
            // Serialization returns its second argument unchanged, so the saved value is the field
            // box's Value string, yes.
            helper.On["SerializeFieldHistoryValue"] = args => args[1];
            var setter = new CheckboxFormFieldValueSetter(new RecordingLogger(), helper.Object, Stub<IFormFieldHistoryMetaDataFactory>.Create().Object,
                () => new FormFieldServiceFormFieldValueSetterSession(formFieldService.Object));
            // The immediate scheduler provider keeps the command's work synchronous on the test
            // thread.
            var vm = new FormViewerInlineCheckboxFieldViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, Stub<IFormContext>.Create().Returns("get_Form", form).Object,
                Stub<IFormFieldValueSetterResolver>.Create().Returns("GetFormFieldValueSetter", setter).Object, template,
                new BaseFormViewerInlineFieldViewModel[0], Stub<IObserver<IComputationTrigger>>.Create().Object);
            vm.SetIsEditable(true);
            vm.Activator.Activate();

            // Wait blocks until the command's observable completes, so the service call has been
            // recorded before it is inspected.
            vm.ChangeStateCommand.Execute().Wait();

            var args = formFieldService.Call("AddFormFieldHistoryAsync");
            // The first argument is the form from the context, and the second is the history info
            // that carries the box value.
            Assert.Same(form, args[0]);
            Assert.Equal("yes", ((IFormFieldHistoryInfo<string>)args[1]).Value);
        }
    }
}
