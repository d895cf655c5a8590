/*
 * Fills a configurable permission context from presentation contexts by chaining With calls. Issue
 * and process contexts reuse the location path, which in turn reuses the drawing path, before
 * adding their own entity; a form context adds only its form. Two methods add instances of private
 * wildcard classes whose members all hold default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Drawing;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;

namespace Presentation.Extension.Helper.Permission
{
	public static class IConfigurableGlobalPermissionContextExtensions
	{
		public static IConfigurableGlobalPermissionContext WithDrawingContext(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext, IDrawingContext drawingContext)
		{
			return configurableGlobalPermissionContext.With(drawingContext.Drawing);
		}

		public static IConfigurableGlobalPermissionContext WithLocationContext(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext, ILocationContext locationContext)
		{
			// The ILocationContext is passed as a drawing context, so the drawing is added before
			// the location.
			return configurableGlobalPermissionContext.WithDrawingContext(locationContext).With(locationContext.Location);
		}

		public static IConfigurableGlobalPermissionContext WithIssueContext(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext, IIssueContext issueContext)
		{
			// The order is drawing, then location, then issue, via WithLocationContext.
			return configurableGlobalPermissionContext.WithLocationContext(issueContext).With(issueContext.Issue);
		}

		public static IConfigurableGlobalPermissionContext WithProcessContext(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext, IProcessContext processContext)
		{
			// Follows the same chain as issues, ending with the process instead of the issue.
			return configurableGlobalPermissionContext.WithLocationContext(processContext).With(processContext.Process);
		}

		public static IConfigurableGlobalPermissionContext WithFormContext(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext, IFormContext formContext)
		{
			// Only the form is added, since a form context brings no drawing or location here.
			return configurableGlobalPermissionContext.With(formContext.Form);
		}

		public static IConfigurableGlobalPermissionContext WithAnyDrawing(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext)
		{
			// The cast binds the With overload that takes IDrawing. The passed object also
			// implements IPermissionConditionWildcardEntity.
			return configurableGlobalPermissionContext.With((IDrawing)new DrawingPermissionConditionWildcard());
		}

		public static IConfigurableGlobalPermissionContext WithAnyLocation(this IConfigurableGlobalPermissionContext configurableGlobalPermissionContext)
		{
			// As above, but bound to the ILocation overload.
			return configurableGlobalPermissionContext.With((ILocation)new LocationPermissionConditionWildcard());
		}

		/// <summary>
		/// Holds the members shared by both wildcard classes, whose public members implement
		/// same-named interface members for the subclasses. Getters return defaults and Dispose
		/// does nothing.
		/// </summary>
		private abstract class BasePermissionConditionWildcard
		{
			public bool IsSynchronized { get; }

			public bool ExistsOnServer { get; }

			public DateTimeOffset CreatedDate { get; }

			public DateTimeOffset? ReceivedDate { get; }

			public string Id { get; }

			public IUser CreatedByUser { get; }

			public ITeam CreatedByTeam { get; }

			public event PropertyChangedEventHandler PropertyChanged;
			public void Dispose()
			{
			}
		}

		private class DrawingPermissionConditionWildcard : BasePermissionConditionWildcard, IDrawing, IPermissionConditionWildcardEntity
		{
			public int? ClientId { get; }

			public PointD Coordinates { get; }

			public string ExternalReference { get; }

			public string Title { get; }

			public IReadOnlyCollection<string> Tags { get; }

			public bool IsDefault { get; }

			public IDrawingSet DrawingSet { get; }

			public int Sort { get; }

			public Business.Contract.Model.Resource.IResource DrawingImageResource { get; }

			/// <summary>
			/// This is explicit because IDrawing requires a non-nullable ReceivedDate while the
			/// inherited one is nullable. It returns default(DateTimeOffset).
			/// </summary>
			DateTimeOffset IDrawing.ReceivedDate { get; }
		}

		/// <summary>
		/// Adds the location members the base lacks; unlike the drawing class, it needs no explicit
		/// ReceivedDate.
		/// </summary>
		private class LocationPermissionConditionWildcard : BasePermissionConditionWildcard, ILocation, IPermissionConditionWildcardEntity
		{
			public int? ClientId { get; }

			public PointD Coordinates { get; }
			public string ExternalReference { get; }
			public string Title { get; }
			public IReadOnlyCollection<string> Tags { get; }
		}
	}
}
