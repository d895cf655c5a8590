/*
 * Computes, for every issue template and every form template, the summed weighting of its
 * mandatory field templates and stores the results as projection rows tagged "Issue" or "Form".
 * Field templates are read and grouped on the project realm thread, and the resulting list is then
 * written to the projection realm, where all earlier rows of this type are removed in the same
 * transaction.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Projection.PercentageComplete;
using Newtonsoft.Json;
using Realms;

namespace Business.Implementation.Service.Projection.ProjectionBuilder
{
	[SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
	internal class ItemTemplateTotalFieldWeightingProjectionBuilder : IProjectionBuilder
	{
		private readonly ILogger _logger;
		private readonly IProjectContextProvider _projectContextProvider;

		public ItemTemplateTotalFieldWeightingProjectionBuilder(ILogger logger, IProjectContextProvider projectContextProvider)
		{
			logger.AssertNotNull(nameof(logger));
			projectContextProvider.AssertNotNull(nameof(projectContextProvider));

			_logger = logger;
			_projectContextProvider = projectContextProvider;
		}

		public async Task RegenerateProjectProjectionAsync(IUser user, IProject project)
		{
			var realmItemTemplateTotalFieldWeightingProjection = new List<RealmItemTemplateTotalFieldWeightingProjection>();
			
			var projectContext = _projectContextProvider.GetProjectContext(user, project);
			
			await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync((Realm realm) =>
			{
				using (_logger.Time("Issue: Build total template total field weighting projection"))
				{
					var groups = realm.All<RealmIssueFieldTemplate>().ToList()
						.GroupBy(h => h.IssueTemplateId)
						.Select(group =>
						{
							double totalWeight;
							// A template with no mandatory field gets -1 instead of 0, which keeps
							// it distinct from one whose mandatory fields all weigh 0; for
							// example, mandatory weights 2 and 3.5 with an optional field of 10
							// give 5.5, while a template with only optional fields gives -1.
							if (group.Any(ft => ft.Mandatory).Equals(false))
								totalWeight = -1;
							else 
								totalWeight = group.Aggregate(0.0, (acc, ft) =>
								{
									if (!ft.Mandatory)
										return acc;
									
									// Only the weighting key of the Attributes JSON is read; if it
									// is missing, Weighting keeps its default of 0, and the float
									// is widened to double when added.
									var attributesObject = JsonConvert.DeserializeObject<FieldTemplateMetaDataJsonWrapper>(ft.Attributes);
									return acc + attributesObject.Weighting;
								});

							return RealmItemTemplateTotalFieldWeightingProjection.Create("Issue", group.Key, totalWeight);
						});

					// groups is lazy, so the grouping and JSON parsing run here, inside the realm
					// callback.
					realmItemTemplateTotalFieldWeightingProjection.AddRange(groups);
				}
				
				using (_logger.Time("Form: Build total template total field weighting projection"))
				{
					var groups = realm.All<RealmFormFieldTemplate>().ToList()
						.GroupBy(h => h.FormTemplateId)
						.Select(group =>
						{
							double totalWeight;
							if (group.Any(ft => ft.Mandatory).Equals(false))
								totalWeight = -1;
							else 
								totalWeight = group.Aggregate(0.0, (acc, ft) =>
								{
									if (!ft.Mandatory)
										return acc;
									
									var attributesObject = JsonConvert.DeserializeObject<FieldTemplateMetaDataJsonWrapper>(ft.Attributes);
									return acc + attributesObject.Weighting;
								});

							return RealmItemTemplateTotalFieldWeightingProjection.Create("Form", group.Key, totalWeight);
						});
					
					realmItemTemplateTotalFieldWeightingProjection.AddRange(groups);
				}
			});

			await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(projectionRealm =>
			{
				projectionRealm.Write(() =>
				{
					using (_logger.Time("Writting projections"))
					{
						projectionRealm.RemoveAll<RealmItemTemplateTotalFieldWeightingProjection>();
						projectionRealm.Add(realmItemTemplateTotalFieldWeightingProjection);
					}
				});
			});
		}

		
		/// <summary>
		/// Deserialization target for field template attributes; Placeholder is ignored by the
		/// serializer and stays false, and the class implements both metadata interfaces so one
		/// type serves issue and form templates.
		/// </summary>
		private class FieldTemplateMetaDataJsonWrapper : IIssueFieldTemplateMetaData, IFormFieldTemplateMetaData
		{
			[JsonProperty(PropertyName = "weighting")]
			public float Weighting { get; set; }
			
			[JsonIgnore]
			public bool Placeholder { get; set; }
		}
	}
}
