/*
 * Holds one status change as a synchronizable entity whose setters each compare the incoming value
 * with the stored one and return early on a match, so PropertyChanged fires only for real changes.
 * UpdateFrom copies a source record through those setters, and the printed form carries just the
 * status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  /// <summary>
  /// A single status change on an issue, with its author, team, status and note.
  /// </summary>
  internal class IssueStatusHistory:BaseSynchronizableEntity,IIssueStatusHistory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueStatusHistory>
  {
    private IUser _createdByUser;
    private ITeam _createdByTeam;
    private IIssueStatus _issueStatus;
    private string _note;

    public IssueStatusHistory(string id) : base(id) { }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IUser CreatedByUser
    {
      get => _createdByUser;
      set
      {
        // Static object.Equals treats two nulls as equal and otherwise defers to the user's own
        // Equals, so reassigning the same user raises nothing.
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

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IIssueStatus IssueStatus
    {
      get => _issueStatus;
      set
      {
        if (Equals(_issueStatus,value)) return;
        _issueStatus = value;
        // The status is printed, so PropertiesToPrint is notified as well.
        RaisePropertyChanged(nameof(PropertiesToPrint));
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public string Note
    {
      get => _note;
      set
      {
        // Ordinal comparison: null to null is no change, but null to an empty string is, and so is
        // a change of case alone.
        if (string.Equals(_note,value,StringComparison.Ordinal)) return;
        _note = value;
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// IsSynchronized is not copied here, unlike in the other entities' UpdateFrom.
    /// </summary>
    public void UpdateFrom(IIssueStatusHistory entity)
    {
      CreatedByUser = entity.CreatedByUser;
      CreatedByTeam = entity.CreatedByTeam;
      IssueStatus = entity.IssueStatus;
      CreatedDate = entity.CreatedDate;
      ReceivedDate = entity.ReceivedDate;
      Note = entity.Note;
    }

    /// <summary>
    /// Built anew on each read; with no status set the printed value is null rather than a string.
    /// </summary>
    protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
    {
      (nameof(IssueStatus),IssueStatus?.ToString()),     
    };

    string IEntity.Id => base.Id;
  }
}
