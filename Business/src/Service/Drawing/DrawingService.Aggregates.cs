/*
 * Declares the dependencies DrawingService holds and the nested aggregates it works with. Each
 * converter field is typed by a Realm database class and the matching contract interface. The
 * children observers and the two status evaluators cover the drawing-related entities. Each
 * aggregate pairs a contract entity with an extra value, such as an issue count or a latest
 * status. All properties are get-only, so an aggregate's values are fixed once it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Service.Drawing;
using Business.Service.ErrorTracking;
using Business.Contract.Manager;
using Business.Provider;
using Realms;
using Business.Model;
using Business.Model.EntityConverter;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Issue;
using Business.Contract.Model.Form;
using Data.RealmDatabase.Model.Form;
using Business.Contract.Model.Project;
using Data.RealmDatabase.Model.DrillDown;
using EntitySynchronizer.Contract.Observer;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive;
using Common.Extension;
using Business.Contract.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Form.FormStatus;
using Business.Service.ItemStatus;
using Business.Model.Entity.Process;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.DrillDown;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Business.Service.Drawing
{
	internal partial class DrawingService
	{
		/// <summary>
		/// Like every field here it is readonly, so it can be assigned only in a constructor or
		/// initializer and then keeps that instance for the service's lifetime.
		/// </summary>
		private readonly IEntityConverter<RealmDrawingSet, IDrawingSet> _drawingSetEntityConverter;
		private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
		private readonly IEntityConverter<RealmDrillDown, IDrillDown> _drillDownEntityConverter;
		private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
		private readonly IEntityConverter<RealmProcess, IProcess> _processEntityConverter;
		private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;
		private readonly IEntityConverter<RealmIssueStatus, IIssueStatus> _issueStatusEntityConverter;
		private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
		private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;
		/// <summary>
		/// The observers are typed by contract interfaces, unlike the converters, which are also
		/// typed by Realm classes.
		/// </summary>
		private readonly IChildrenObserver<IDrillDown> _drillDownChildrenObserver;
		private readonly IChildrenObserver<ILocation> _locationChildrenObserver;
		private readonly IChildrenObserver<IProcess> _processChildrenObserver;
		private readonly IChildrenObserver<IIssue> _issueChildrenObserver;
		private readonly IChildrenObserver<IIssueStatusHistory> _issueStatusHistoryChildrenObserver;
		private readonly IChildrenObserver<IFormStatusHistory> _formStatusHistoryChildrenObserver;
		/// <summary>
		/// The two evaluators are typed for Realm processes and Realm issues, the same pair for
		/// which the aggregates below carry a latest status.
		/// </summary>
		private readonly IRealmProcessStatusEvaluator _realmProcessStatusEvaluator;
		private readonly IRealmIssueStatusEvaluator _realmIssueStatusEvaluator;

		internal partial class DrawingAggregate
		{
			public IDrawingSet DrawingSet { get; }
		}

		internal partial class DrawingInfoAggregate
		{
			/// <summary>
			/// A get-only int, so the count is a snapshot taken at construction and does not change
			/// if issues are added later.
			/// </summary>
			public int IssueCount { get; }
		}

		internal partial class DrawingLocationAggregate
		{
			public ILocation Location { get; }
		}

		internal partial class DrawingDrillDownAggregate
		{
			public IDrillDown DrillDown { get; }
		}

		internal partial class DrawingProcessAggregate
		{
			public IProcess Process { get; }

			/// <summary>
			/// Held next to Process so a caller receives the process and this status value together
			/// in one object.
			/// </summary>
			public IProcessVirtualStatus LatestProcessVirtualStatus { get; }
		}

		internal partial class DrawingIssueAggregate
		{
			public IIssue Issue { get; }

			/// <summary>
			/// Paired with Issue, and typed as IIssueStatus rather than a status history entry.
			/// </summary>
			public IIssueStatus LatestIssueStatus { get; }
		}
	}
}
