/*
 * Exercises the drawing and issue permission services. It creates them through reflection, pushes
 * rule lists into the observable they are built on, and reads their answers synchronously. Rules,
 * conditions and options are test doubles that decide from plain delegates, so each test controls
 * exactly which contexts and items are granted. Each test instance gets a fresh Subject and
 * service, and each OnNext replaces the rule list the service decides with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Permission.Drawing;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Helper.Permission;
using Business.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Program.Tests.Business.Contract;
using Xunit;

namespace Program.Tests.Business.Service
{
    /// <summary>
    /// The drawing permission service as the permission module builds it, fed rule lists.
    /// </summary>
    public class PermissionServiceTests
    {
        /// <summary>
        /// Rules reach the service only through this subject, which replays nothing, so the service
        /// has no rule list until a test calls OnNext.
        /// </summary>
        private readonly Subject<IEnumerable<IDrawingPermissionRule>> _rules = new Subject<IEnumerable<IDrawingPermissionRule>>();
        private readonly IDrawingPermissionService _service;

        public PermissionServiceTests()
        {
            _service = Create<IDrawingPermissionService>("Drawing.DrawingPermissionService", _rules);
        }

        /// <summary>
        /// Looks the type up by full name in the assembly holding GlobalPermissionContext. It then
        /// calls the constructor taking a logger, the rule observable and the two helpers, in that
        /// order. An unknown name makes GetType return null and CreateInstance throw. Arguments
        /// that fit no constructor raise MissingMethodException.
        /// </summary>
        private static T Create<T>(string name, object rules)
        {
            var logger = new NullLogger();
            var type = typeof(GlobalPermissionContext).Assembly.GetType("Business.Service.Permission." + name);
            return (T)Activator.CreateInstance(type, logger, rules, new PermissionRuleConditionHelper(logger), new PermissionRuleOptionHelper(logger));
        }

        /// <summary>
        /// Takes the value emitted during Subscribe and disposes the subscription at once. If
        /// nothing is emitted synchronously, answer stays null and Value throws
        /// InvalidOperationException, so the services must answer immediately.
        /// </summary>
        private static bool Answer(IObservable<bool> allowed)
        {
            bool? answer = null;
            using (allowed.Subscribe(a => answer = a))
                return answer.Value;
        }

        private bool Allowed(GlobalPermissionContext context, DrawingPermissionAction action = DrawingPermissionAction.CreateLocation) =>
            Answer(_service.IsActionAllowed(action, context));

        /// <summary>
        /// A null user or team leaves that property null; the project always has id "p".
        /// </summary>
        private static GlobalPermissionContext Context(string user, string team = null) => new GlobalPermissionContext
        {
            User = user == null ? null : Fake.Of<IUser>(("Id", user)),
            Team = team == null ? null : Fake.Of<ITeam>(("Id", team)),
            Project = Fake.Of<IProject>(("Id", "p"))
        };

        /// <summary>
        /// Every rule grants CreateLocation under the given conditions and offers only the drawing
        /// with id d1.
        /// </summary>
        private static IDrawingPermissionRule Rule(params IPermissionRuleCondition[] conditions) =>
            Fake.Of<IDrawingPermissionRule>(("Action", DrawingPermissionAction.CreateLocation), ("Conditions", conditions), ("Options", new IPermissionRuleOption[] { new Option<IDrawing>(d => d.Id == "d1") }));

        [Fact]
        public void An_action_is_allowed_for_the_user_a_rule_names_and_refused_to_others()
        {
            _rules.OnNext(new[] { Rule(new Condition<IPermissionContext>(c => c.User.Id == "u1")) });

            Assert.True(Allowed(Context("u1")));
            Assert.False(Allowed(Context("u2")));
        }

        [Fact]
        public void A_team_condition_gates_the_other_conditions_and_any_granting_rule_suffices()
        {
            var byTeam = Rule(new Condition<ITeamPermissionContext>(c => c.Team?.Id == "t1"), new Condition<IPermissionContext>(c => true));
            _rules.OnNext(new[] { byTeam, Rule(new Condition<IPermissionContext>(c => c.User.Id == "u9")) });

            // u1 in t1 passes the team condition and the always-true one, so byTeam grants. u1 in
            // t2 fails the team condition and is not u9, so both rules refuse. u9 in t2 is refused
            // by byTeam but granted by the second rule.
            Assert.True(Allowed(Context("u1", "t1")));
            Assert.False(Allowed(Context("u1", "t2")));
            Assert.True(Allowed(Context("u9", "t2")));
        }

        [Fact]
        public void No_user_no_rule_or_no_rule_for_the_action_refuses()
        {
            // A rule with no conditions grants any signed-in user. A context without a user is
            // still refused, and so is an action no rule names.
            _rules.OnNext(new[] { Rule() });
            Assert.True(Allowed(Context("u1")));
            Assert.False(Allowed(Context(null)));
            Assert.False(Allowed(Context("u1"), DrawingPermissionAction.Unknown));

            // The empty list replaces the previous one, after which the same request is refused.
            _rules.OnNext(new IDrawingPermissionRule[0]);
            Assert.False(Allowed(Context("u1")));
        }

        [Fact]
        public void The_option_filter_lets_through_only_the_items_a_granting_rule_offers()
        {
            _rules.OnNext(new[] { Rule(new Condition<IPermissionContext>(c => c.User.Id == "u1")) });
            Func<IDrawing, bool> filter = null;
            // filter is set inside Subscribe. If the service did not emit at once, it would still
            // be null and the calls below would throw NullReferenceException.
            using (_service.ActionOptionFilter<IDrawing>(DrawingPermissionAction.CreateLocation, Context("u1")).Subscribe(f => filter = f))
            {
                Assert.True(filter(Fake.Of<IDrawing>(("Id", "d1"))));
                Assert.False(filter(Fake.Of<IDrawing>(("Id", "d2"))));
            }
        }

        [Fact]
        public void A_terminal_issue_is_not_edited_and_only_a_terminal_issue_is_reopened_whatever_the_rules()
        {
            var rules = new Subject<IEnumerable<IIssuePermissionRule>>();
            var service = Create<IIssuePermissionService>("Issue.IssuePermissionService", rules);
            // Both rules have no conditions and no options, so any difference in the answers comes
            // from the issue status, not from the rules.
            rules.OnNext(new[] { IssuePermissionAction.Edit, IssuePermissionAction.Reopen }.Select(a =>
                Fake.Of<IIssuePermissionRule>(("Action", a), ("Conditions", new IPermissionRuleCondition[0]), ("Options", new IPermissionRuleOption[0]))));

            // This local function hides the class's Allowed method within the test. It sets the
            // latest status history on a fresh context for every call.
            bool Allowed(IssuePermissionAction action, bool terminal)
            {
                var context = Context("u1");
                context.IssueLatestIssueStatusHistory = Fake.Of<IIssueStatusHistory>(("IssueStatus", Fake.Of<IIssueStatus>(("IsTerminal", terminal))));
                return Answer(service.IsActionAllowed(action, context));
            }

            Assert.True(Allowed(IssuePermissionAction.Edit, false));
            Assert.False(Allowed(IssuePermissionAction.Edit, true));
            Assert.True(Allowed(IssuePermissionAction.Reopen, true));
            Assert.False(Allowed(IssuePermissionAction.Reopen, false));
        }

        [Fact]
        public void An_issue_rules_options_filter_the_statuses_it_offers()
        {
            var rules = new Subject<IEnumerable<IIssuePermissionRule>>();
            var service = Create<IIssuePermissionService>("Issue.IssuePermissionService", rules);
            // One ChangeStatus rule with no conditions and an option offering only statuses whose
            // Sort is above 0, so Sort 2 passes and Sort 0 does not.
            rules.OnNext(new[] { Fake.Of<IIssuePermissionRule>(("Action", IssuePermissionAction.ChangeStatus), ("Conditions", new IPermissionRuleCondition[0]),
                ("Options", new IPermissionRuleOption[] { new Option<IIssueStatus>(s => s.Sort > 0) })) });

            Func<IIssueStatus, bool> filter = null;
            using (service.ActionOptionFilter<IIssueStatus>(IssuePermissionAction.ChangeStatus, Context("u1")).Subscribe(f => filter = f))
            {
                Assert.True(filter(Fake.Of<IIssueStatus>(("Sort", 2))));
                Assert.False(filter(Fake.Of<IIssueStatus>(("Sort", 0))));
            }
        }

        private class Condition<TContext> : IPermissionRuleCondition<TContext> where TContext : IPermissionContext
        {
            private readonly Func<TContext, bool> _matches;
            public Condition(Func<TContext, bool> matches) => _matches = matches;
            /// <summary>
            /// Observable.Return emits the result during Subscribe and then completes, which is
            /// what Answer relies on.
            /// </summary>
            public IObservable<bool> Evaluate(TContext context) => Observable.Return(_matches(context));
        }

        private class Option<TEntity> : IPermissionRuleOption<TEntity> where TEntity : global::Business.Contract.Model.IEntity
        {
            private readonly Func<TEntity, bool> _offers;
            public Option(Func<TEntity, bool> offers) => _offers = offers;
            public string Label => null;
            public bool Evaluate(TEntity entity) => _offers(entity);
        }

        /// <summary>
        /// Within this class the name NullLogger resolves to this nested type, so Create passes it
        /// rather than the namespace-level NullLogger.
        /// </summary>
        private class NullLogger : ILogger
        {
            public LogLevel LogLevel { get; set; }
            public string Name => nameof(NullLogger);
            public void Log(LogLevel logLevel, string log) { }
            public void Trace(string log) { }
            public void Debug(string log) { }
            public void Info(string log) { }
            public void Warn(string log) { }
            public void Error(string log) { }
            public void Fatal(string log) { }
            public void Dispose() { }
        }
    }
}
