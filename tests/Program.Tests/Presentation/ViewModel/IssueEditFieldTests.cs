/*
 * Exercises saving an issue text field through SingleIssueIssueEditViewModelDelegate, with the
 * field view model and the delegate both built by an Autofac container. The container builds any
 * concrete type on demand and gets stubs for every service interface, so the view models and the
 * delegate are the only real objects. Text reaches the field through a subject exposed as the
 * input method's data stream. The stubbed IIssueFieldService records what the save writes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.ResolveAnything;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class IssueEditFieldTests
    {
        /// <summary>
        /// The recorded calls on this stub are what the tests check after saving.
        /// </summary>
        private readonly Stub<IIssueFieldService> _issueFieldService = Stub<IIssueFieldService>.Create();
        /// <summary>
        /// Each pushed tuple holds the input method that produced the text, then the text with its
        /// DataInputInfo; the tests pass null for the method.
        /// </summary>
        private readonly Subject<(IInputMethod<(string, DataInputInfo)>, (string, DataInputInfo))> _typed = new Subject<(IInputMethod<(string, DataInputInfo)>, (string, DataInputInfo))>();
        private readonly IIssue _issue = Stub<IIssue>.Create().Object;
        private readonly IssueEditTextFieldViewModel _field;
        private readonly SingleIssueIssueEditViewModelDelegate _editDelegate;

        /// <summary>
        /// Builds a stub and returns only its object, for dependencies whose calls the tests never
        /// inspect.
        /// </summary>
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own container,
        /// subject and stubs.
        /// </summary>
        public IssueEditFieldTests()
        {
            var builder = new ContainerBuilder();
            // Lets the container build unregistered concrete classes, such as the view models and
            // the delegate, as long as every interface they take is registered below.
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            builder.RegisterInstance<ILogger>(new RecordingLogger());
            builder.RegisterInstance<ISchedulerProvider>(new ImmediateSchedulerProvider());
            // AsImplementedInterfaces registers each stub under every interface it implements, so
            // constructors asking for those interfaces receive it.
            foreach (var stub in new object[] { S<IEventTracker>(), S<IErrorTracker>(), S<IIssueService>(), S<IIssueStatusService>(),
                         S<IPermissionContextHelper>(), S<IIssuePermissionService>(), S<IIssueEditFieldViewModelDelegate>(),
                         S<IIssueFieldHistoryMetaDataFactory>(), S<IIssueAutoFillService>(), _issueFieldService.Object })
                builder.RegisterInstance(stub).AsImplementedInterfaces();
            var templateHelper = Stub<IIssueFieldTemplateHelper>.Create();
            // Serialization passes the raw string through, so the saved history value equals the
            // typed text.
            templateHelper.On["SerializeFieldHistoryValue"] = a => (string)a[1];
            builder.RegisterInstance(templateHelper.Object);
            builder.RegisterInstance(Stub<IInputMethod<(string, DataInputInfo)>>.Create().Returns("get_Data", _typed).Object);
            builder.RegisterInstance(Stub<IIssueContext>.Create().Returns("get_Issue", _issue).Object);
            var container = builder.Build();

            var template = Stub<IIssueFieldTemplate>.Create().Returns("get_MetaData", S<ITextFieldTemplateMetaData>()).Object;
            // Autofac turns a Func of the template into a factory that takes the template as an
            // argument and resolves every other constructor argument from the container.
            _field = container.Resolve<System.Func<IIssueFieldTemplate, IssueEditTextFieldViewModel>>()(template);
            _editDelegate = container.Resolve<SingleIssueIssueEditViewModelDelegate>();
            _field.Activator.Activate();
            _field.SetIsEditable(true);
        }

        [Fact]
        public async Task TypedTextIsSavedAsTheIssueFieldHistory()
        {
            // Simulates manual entry of the text that the following save should write.
            _typed.OnNext((null, ("Cracked tile", DataInputInfo.Manual)));

            // The delegate returns true here, where the field changed; the second test expects
            // false when nothing changed.
            Assert.True(await _editDelegate.SaveFieldsValueAsync(new[] { _field }));

            var args = _issueFieldService.Call(nameof(IIssueFieldService.AddIssueFieldHistoriesAsync));
            Assert.Same(_issue, args[0]);
            // Exactly one history must be written, and it must be string based and hold the typed
            // text.
            Assert.Equal("Cracked tile", ((IEnumerable<IIssueFieldHistoryInfo>)args[1]).Cast<StringBasedIssueFieldHistoryInfo>().Single().Value);
        }

        [Fact]
        public async Task AFieldStillHoldingItsSavedValueWritesNothing()
        {
            // The field loads a saved raw value with no typed change after it, so it matches its
            // history and the save writes nothing.
            _field.UpdateFrom(Stub<IIssueFieldHistory>.Create().Returns("get_RawValue", "Cracked tile").Object);

            Assert.False(await _editDelegate.SaveFieldsValueAsync(new[] { _field }));
            Assert.DoesNotContain(_issueFieldService.Calls, c => c.Name == nameof(IIssueFieldService.AddIssueFieldHistoriesAsync));
        }
    }
}
