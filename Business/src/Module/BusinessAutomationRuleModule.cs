/*
 * Registers the automation rule REST service, the JSON file storage for rules, the rule service,
 * and the converters between REST-layer and business-layer rule models with Autofac, most of them
 * as container-wide singletons. AutomationRuleService is given a factory delegate that, for a user
 * and a project, resolves a new AutomationRulesJsonStorageService. That storage service's file
 * path is looked up through IAutomationRuleStorageFilePathProvider each time its path delegate is
 * invoked.
 */
using Autofac;
using Business.Contract.Model.AutomationRule;
using Business.Model.Converter.EntityConverter.AutomationRule;
using Business.Model.EnumConverter.AutomationRule;
using Business.Service.AutomationRule;
using Business.Service.Project;
using Common.Contract.Converter;
using Common.Contract.Storage;
using Data.RestApi.Contract.Service.AutomationRule;

namespace Business.Module
{
    /// <summary>
    /// Being internal, this module can only be registered from code in its own assembly.
    /// </summary>
    internal class BusinessAutomationRuleModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder
                .RegisterType<Data.RestApi.Service.AutomationRule.RestApiAutomationRuleService>()
                .As<IRestApiAutomationRuleService>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleStorageFilePathProvider>()
                .As<IAutomationRuleStorageFilePathProvider>()
                .SingleInstance();

            // With no As and no lifetime, the type is registered as itself with a per-dependency
            // lifetime, so each Resolve call in the factory below creates a new storage service
            // with its own path delegate.
            builder
                .RegisterType<AutomationRulesJsonStorageService>();

            // One instance serves both IProjectComponentArchiver and its concrete type. Other
            // modules also register IProjectComponentArchiver; resolving
            // IEnumerable<IProjectComponentArchiver> returns all of them, while resolving a single
            // one returns the last registered.
            builder
                .RegisterType<AutomationRulesJsonStorageServiceProvider>()
                .As<IProjectComponentArchiver>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleSorter>()
                .As<IAutomationRuleSorter>()
                .SingleInstance();

            // The type predicate supplies only the constructor parameter whose type is exactly
            // this Func, and the container still resolves the rest.
            builder
                .RegisterType<AutomationRuleService>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(System.Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, IStorageService<System.Collections.Generic.IEnumerable<Data.RestApi.Contract.Service.AutomationRule.IAutomationRule>>>),
                    (p, c) =>
                    {
                        // The c passed into a registration lambda is only valid during that
                        // resolve, so a lasting IComponentContext is resolved here for the
                        // delegate to use later.
                        var context = c.Resolve<IComponentContext>();
                        // This is resolved once, when the singleton AutomationRuleService is
                        // built, and is then shared by every storage service the delegate creates.
                        var storageFilePathProvider = context.Resolve<IAutomationRuleStorageFilePathProvider>();

                        // Each call of the returned delegate resolves a new storage service, and
                        // TypedParameter.From matches its Func<string> constructor parameter. The
                        // path is computed from user and project only when that Func<string> is
                        // invoked, not when the storage service is created.
                        return new System.Func<Contract.Model.User.IUser, Contract.Model.Project.IProject, IStorageService<System.Collections.Generic.IEnumerable<Data.RestApi.Contract.Service.AutomationRule.IAutomationRule>>>(
                            (user, project) => context.Resolve<AutomationRulesJsonStorageService>(Autofac.TypedParameter.From(
                                new System.Func<string>(() => storageFilePathProvider.GetFilePath(user, project)))));
                    })
                .As<Contract.Service.AutomationRule.IAutomationRuleService>()
                .SingleInstance();

            // The enum converters and model converters are stateless from the container's view:
            // one shared instance each, keyed by the exact closed generic interface a consumer
            // asks for.
            builder
                .RegisterType<AutomationRuleTriggerConverter>()
                .As<IEnumConverter<AutomationRuleTrigger>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleActionConverter>()
                .As<IEnumConverter<AutomationRuleAction>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleConditionConverter>()
                .As<IConverter<IAutomationRuleCondition, Contract.Model.AutomationRule.Condition.IAutomationRuleCondition>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleActionOptionConverter>()
                .As<IConverter<IAutomationRuleOption, Contract.Model.AutomationRule.Option.IAutomationRuleOption>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleConverter>()
                .As<IConverter<Data.RestApi.Contract.Service.AutomationRule.IAutomationRule, Contract.Model.AutomationRule.IAutomationRule>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleConditionFormDataExpressionOperatorConverter>()
                .As<IEnumConverter<Contract.Model.AutomationRule.Condition.FormDataExpressionOperator>>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleConditionIssueDataExpressionOperatorConverter>()
                .As<IEnumConverter<Contract.Model.AutomationRule.Condition.IssueDataExpressionOperator>>()
                .SingleInstance();
        }
    }
}
