/*
 * Turns a raw option record (a Type string plus a Value) into an evaluable permission option. It
 * does this by selecting, from the resource type and the option type, a lambda that tests one
 * entity, optionally together with the global permission context. The lambdas capture dataOption,
 * so its Value is read each time the option is evaluated, not when it is converted. Any
 * combination that is not recognised is logged as a warning and becomes an option that always
 * returns false.
 */
using Business.Contract.Model;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Data.RestApi.Contract.Service.Permission;
using ITeam = Business.Contract.Model.Team.ITeam;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Converter.EntityConverter.Permission.Option
{
	internal class PermissionRuleOptionConverter : IPermissionRuleOptionConverter
	{
		/// <summary>
		/// Used only to report combinations that cannot be converted.
		/// </summary>
		private readonly ILogger _logger;

		public PermissionRuleOptionConverter(ILogger logger)
		{
			logger.AssertNotNull(nameof(logger));

			_logger = logger;
		}

		public IPermissionRuleOption ConvertDataPermissionRuleOption(string resourceType, IOption dataOption)
		{
			dataOption.AssertNotNull(nameof(dataOption));

			// Each recognised combination returns immediately. Every break falls through to the
			// warning and deny-all fallback at the end of the method.
			switch (resourceType)
			{
				// No option types are defined for drawings, so every drawing option reaches the
				// fallback.
				case "drawing":
					switch (dataOption.Type)
					{
						default:
							break;
					}
					break;

				case "form":
					switch (dataOption.Type)
					{
						case "forwardOnly":
							return new LambdaEntityBasedWithContextPermissionRuleOption<IFormStatus>((d, context) =>
							{
								// Passes only when a form exists in the context and the candidate
								// status sorts after the latest one. Example: latest Sort 2 gives
								// candidate 3 true and candidate 2 false. With no history the
								// comparison is against int.MaxValue, so the result is false.
								return context.Form != null && d.Sort > (context.FormLatestFormStatusHistory?.FormStatus.Sort ?? int.MaxValue);
							});

						// Accepts every status. The "mandatoryRequired" label is the only thing
						// that distinguishes this option.
						case "mandatoryRequired":
							return new LambdaEntityBasedPermissionRuleOption<IFormStatus>((d) =>
							{
								return true;
							}, "mandatoryRequired");

						case "formStatusTag":
							return new LambdaEntityBasedPermissionRuleOption<IFormStatus>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						case "teamTag":
							return new LambdaEntityBasedPermissionRuleOption<ITeam>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						default:
							break;
					}
					break;

				case "issue":
					switch (dataOption.Type)
					{
						case "forwardOnly":
							// Unlike the form variant, this checks only that a latest issue status
							// exists. If there is none, the result is false.
							return new LambdaEntityBasedWithContextPermissionRuleOption<IIssueStatus>((d, context) =>
							{
								IIssueStatus issueStatus = context.IssueLatestIssueStatusHistory?.IssueStatus;
								return issueStatus != null && d.Sort > issueStatus.Sort;
							});

						case "mandatoryRequired":
							return new LambdaEntityBasedPermissionRuleOption<IIssueStatus>((d) =>
							{
								return true;
							}, "mandatoryRequired");

						case "issueStatusTag":
							return new LambdaEntityBasedPermissionRuleOption<IIssueStatus>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						case "teamTag":
							return new LambdaEntityBasedPermissionRuleOption<ITeam>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						default:
							break;
					}
					break;

				case "location":
					switch (dataOption.Type)
					{
						// Matches on the profile's Id, whereas the Tag variants match against its
						// Tags.
						case "processProfile":
							return new LambdaEntityBasedPermissionRuleOption<IProcessProfile>((d) =>
							{
								return dataOption.Value.ContainsOrIsEmpty(d.Id);
							});

						case "processProfileTag":
							return new LambdaEntityBasedPermissionRuleOption<IProcessProfile>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						case "issueProfile":
							return new LambdaEntityBasedPermissionRuleOption<IIssueProfile>((d) =>
							{
								return dataOption.Value.ContainsOrIsEmpty(d.Id);
							});

						case "issueProfileTag":
							return new LambdaEntityBasedPermissionRuleOption<IIssueProfile>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						case "matchesMyTeamTag":
							// A single option that evaluates both issue profiles and process
							// profiles, through the two-entity class defined at the end of this
							// file.
							return new LambdaEntityBasedWithContextPermissionRuleOption<IIssueProfile, IProcessProfile>(
								(issueProfile, context) =>
								{
									return EvaluateMatchesMyTeamTagProfileTagsOption(context.Team, issueProfile.Tags);
								},
								(processProfile, context) =>
								{
									return EvaluateMatchesMyTeamTagProfileTagsOption(context.Team, processProfile.Tags);
								});

						default:
							break;
					}
					break;

				case "process":
					switch (dataOption.Type)
					{
						case "formTemplate":
							return new LambdaEntityBasedPermissionRuleOption<IFormTemplate>((d) =>
							{
								return dataOption.Value.ContainsOrIsEmpty(d.Code);
							});

						case "formTemplateTag":
							return new LambdaEntityBasedPermissionRuleOption<IFormTemplate>((d) =>
							{
								return dataOption.Value.IntersectsOrIsEmpty(d.Tags);
							});

						default:
							break;
					}
					break;

				default:
					break;
			}

			// The fallback is typed on IDrawing whatever the resource is, and its lambda always
			// returns false.
			_logger.Warn($"Cannot convert permission rule option [{dataOption.Type}] [{dataOption.Value}] for resource [{resourceType}]");
			return new LambdaEntityBasedPermissionRuleOption<IDrawing>(_ => false);
		}

		/// <summary>
		/// Returns false for a null team or when either tag set is empty; otherwise returns true
		/// when the two sets share at least one tag. Example: team tags {a, b} and profile tags {b,
		/// c} give true.
		/// </summary>
		private bool EvaluateMatchesMyTeamTagProfileTagsOption(ITeam team, IEnumerable<string> profileTags)
		{
			if (team == null)
				return false;

			if (!profileTags.Any() || !team.Tags.Any())
				return false;

			return profileTags.Intersect(team.Tags).Any();
		}

		/// <summary>
		/// Wraps a predicate over one entity. Label is optional and stays null unless it is given.
		/// </summary>
		internal class LambdaEntityBasedPermissionRuleOption<TEntity> : IPermissionRuleOption<TEntity> where TEntity : IEntity
		{
			private readonly Func<TEntity, bool> _lambda;

			public string Label { get; private set; }

			public LambdaEntityBasedPermissionRuleOption(Func<TEntity, bool> lambda, string label = null)
			{
				lambda.AssertNotNull(nameof(lambda));

				_lambda = lambda;
				Label = label;
			}

			public bool Evaluate(TEntity entity)
			{
				return _lambda(entity);
			}
		}

		/// <summary>
		/// Same as the class above, but the predicate also receives the global permission context.
		/// </summary>
		internal class LambdaEntityBasedWithContextPermissionRuleOption<TEntity> : IPermissionRuleOption<TEntity, IGlobalPermissionContext> where TEntity : IEntity
		{
			private readonly Func<TEntity, IGlobalPermissionContext, bool> _lambda;

			public string Label { get; private set; }

			public LambdaEntityBasedWithContextPermissionRuleOption(Func<TEntity, IGlobalPermissionContext, bool> lambda, string label = null)
			{
				lambda.AssertNotNull(nameof(lambda));

				_lambda = lambda;
				Label = label;
			}

			public bool Evaluate(TEntity entity, IGlobalPermissionContext context)
			{
				return _lambda(entity, context);
			}
		}

		/// <summary>
		/// Answers for two entity types. TEntity1 goes through the inherited public Evaluate, while
		/// TEntity2 goes through the explicit interface implementation, so a caller must hold
		/// IPermissionRuleOption&lt;TEntity2&gt; to reach lambda2.
		/// </summary>
		internal class PermissionRuleOptionComposite<TEntity1, TEntity2> : LambdaEntityBasedPermissionRuleOption<TEntity1>, IPermissionRuleOption<TEntity2>
			where TEntity1 : IEntity
			where TEntity2 : IEntity
		{
			private readonly Func<TEntity2, bool> _lambda2;

			public PermissionRuleOptionComposite(Func<TEntity1, bool> lambda1, Func<TEntity2, bool> lambda2, string label = null) : base(lambda1, label)
			{
				lambda2.AssertNotNull(nameof(lambda2));

				_lambda2 = lambda2;
			}

			bool IPermissionRuleOption<TEntity2>.Evaluate(TEntity2 entity) => _lambda2(entity);
		}

		/// <summary>
		/// The context-aware counterpart of the composite. TEntity1 uses the base Evaluate, and
		/// TEntity2 is reachable only through the IPermissionRuleOption&lt;TEntity2,
		/// IGlobalPermissionContext&gt; interface.
		/// </summary>
		internal class LambdaEntityBasedWithContextPermissionRuleOption<TEntity1, TEntity2> : LambdaEntityBasedWithContextPermissionRuleOption<TEntity1>, IPermissionRuleOption<TEntity2, IGlobalPermissionContext>
			where TEntity1 : IEntity
			where TEntity2 : IEntity
		{
			private readonly Func<TEntity2, IGlobalPermissionContext, bool> _lambda2;

			public LambdaEntityBasedWithContextPermissionRuleOption(Func<TEntity1, IGlobalPermissionContext, bool> lambda1, Func<TEntity2, IGlobalPermissionContext, bool> lambda2, string label = null) : base(lambda1, label)
			{
				lambda2.AssertNotNull(nameof(lambda2));

				_lambda2 = lambda2;
			}

			bool IPermissionRuleOption<TEntity2, IGlobalPermissionContext>.Evaluate(TEntity2 entity, IGlobalPermissionContext context) => _lambda2(entity, context);
		}
	}
}
