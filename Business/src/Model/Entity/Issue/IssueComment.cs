/*
 * Holds one comment on an issue: its text, the comment it replies to, the user and team that wrote
 * it, and the users it mentions. Setters skip equal values, so notifications fire only on real
 * changes. The mention list is exposed twice: as a mutable list with a private setter, and as a
 * read-only view over that same instance. UpdateFrom copies another comment's scalar state and
 * rebuilds the mention list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Issue
{
  internal class IssueComment:BaseSynchronizableEntity,IIssueComment, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IIssueComment>
  {
    private IIssueComment _repliedComment;
    private IUser _createdByUser;
    private ITeam _createdByTeam;
    private string _value;
    private List<IUser> _mentionedUserList;

    public IssueComment(string id) : base(id) 
    {
      // Starts with an empty list so that MentionedUsers is non-null before any UpdateFrom runs.
      MentionedUserList = new List<IUser>();
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IIssueComment RepliedComment
    {
      get => _repliedComment;
      set
      {
        if (Equals(_repliedComment,value)) return;
        _repliedComment = value;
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

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public string Value
    {
      get => _value;
      set
      {
        // Ordinal comparison is case-sensitive, so changing "ok" to "OK" counts as a change and
        // notifies.
        if (string.Equals(_value,value,StringComparison.Ordinal)) return;
        _value = value;
        RaisePropertyChanged();
      }
    }

    public List<IUser> MentionedUserList
    {
      get => _mentionedUserList;
      private set
      {
        if (Equals(_mentionedUserList,value)) return;
        _mentionedUserList = value;
        RaisePropertyChanged(nameof(MentionedUsers));
        RaisePropertyChanged();
      }
    }
    public IReadOnlyList<IUser> MentionedUsers => MentionedUserList;

    public void UpdateFrom(IIssueComment entity)
    {
      RepliedComment = entity.RepliedComment;
      CreatedByUser = entity.CreatedByUser;
      CreatedByTeam = entity.CreatedByTeam;
      CreatedDate = entity.CreatedDate;
      ReceivedDate = entity.ReceivedDate;
      Value = entity.Value;
      IsSynchronized = entity.IsSynchronized;
      // Clearing first means a null source leaves an empty list. A non-null source is copied into
      // a new list, which is a distinct instance and so always passes the setter's check,
      // notifying both MentionedUsers and MentionedUserList.
      MentionedUserList.Clear();
      if (entity.MentionedUsers != null)
        MentionedUserList = new List<IUser>(entity.MentionedUsers);
      // Raised again unconditionally so that the null-source case, where only Clear ran, still
      // notifies.
      RaisePropertyChanged(new PropertyChangedEventArgs(nameof(MentionedUsers)));
    }

    string IEntity.Id => base.Id;
  }
}
