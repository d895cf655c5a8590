/*
 * Holds one issue's synchronizable state: its position, an optional number, the template and
 * profile, and the user and team that created it. Each setter compares the new value with the
 * stored one and raises a property-changed notification only when they differ. UpdateFrom can
 * therefore copy every field from another IIssue, and only the properties that actually changed
 * will notify. Changing the template also announces PropertiesToPrint, because the printed
 * key/value pairs are built from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Drawing;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  internal class Issue:BaseSynchronizableEntity,IIssue, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssue>
  {
    private PointD _coordinates;

    private int? _number;
    
    private IIssueTemplate _issueTemplate;
    private IIssueProfile _issueProfile;

    private IUser _createdByUser;
    private ITeam _createdByTeam;

    public Issue(string id) : base(id){}

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public PointD Coordinates
    {
      get => _coordinates;
      set
      {
        // Uses the default equality comparer for PointD, so assigning an equal point leaves both
        // the field and the listeners untouched.
        if (EqualityComparer<PointD>.Default.Equals(_coordinates,value)) return;
        _coordinates = value;
        RaisePropertyChanged();
      }
    }

    public int? Number
    {
      get => _number;
      set
      {
        // This is a lifted nullable comparison: going from null to null is no change, but going
        // from null to 5 is a change.
        if (_number==value) return;
        _number = value;
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IIssueTemplate IssueTemplate
    {
      get => _issueTemplate;
      set
      {
        if (Equals(_issueTemplate,value)) return;
        _issueTemplate = value;
        // PropertiesToPrint reads IssueTemplate, so its notification is raised together with the
        // template's own.
        RaisePropertyChanged(nameof(PropertiesToPrint));
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IIssueProfile IssueProfile
    {
      get => _issueProfile;
      set
      {
        if (Equals(_issueProfile,value)) return;
        _issueProfile = value;
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IUser CreatedByUser
    {
      get => _createdByUser;
      set
      {
        if (Equals(_createdByUser,value)) return;
        _createdByUser = value;
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public ITeam CreatedByTeam
    {
      get => _createdByTeam;
      set
      {
        if (Equals(_createdByTeam,value)) return;
        _createdByTeam = value;
        RaisePropertyChanged();
      }
    }

    public void UpdateFrom(IIssue entity)
    {
      // Each property is copied through its setter rather than its backing field, so listeners
      // hear about exactly the properties whose values differ from the entity's.
      Coordinates = entity.Coordinates;
      Number = entity.Number;
      CreatedDate = entity.CreatedDate;
      ReceivedDate = entity.ReceivedDate;
      IssueTemplate = entity.IssueTemplate;
      IssueProfile = entity.IssueProfile;
      CreatedByUser = entity.CreatedByUser;
      CreatedByTeam = entity.CreatedByTeam;
      IsSynchronized = entity.IsSynchronized;
    }

    /// <summary>
    /// Yields a single pair, whose value is null when no template is set.
    /// </summary>
    protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
    {
      (nameof(IssueTemplate),IssueTemplate?.ToString()),
    };
    string IEntity.Id => base.Id;
  }


}
