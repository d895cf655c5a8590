/*
 * Holds one location's synchronizable state: the creating user and team, an optional client id,
 * coordinates, an external reference, a title and tags. Setters store a value and raise a
 * property-changed notification only when it differs from the current one. UpdateFrom can
 * therefore copy every property from another ILocation while notifying only the changed ones.
 * Title and Coordinates feed PropertiesToPrint, so changing either one also announces that
 * property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Business.Contract.Model.Location;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Drawing;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Location
{
  internal class Location:BaseSynchronizableEntity,ILocation, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ILocation>
  {
    private IUser _createdByUser;
    private ITeam _createdByTeam;
    private int? _clientId;
    private PointD _coordinates;
    private string _externalReference;
    private string _title;
    private IReadOnlyCollection<string> _tags;

    public Location(string id) : base(id) {}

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
    public int? ClientId
    {
      get => _clientId;
      set
      {
        // This is a lifted nullable comparison: going from null to null is no change, but going
        // from null to 7 is a change.
        if (_clientId==value) return;
        _clientId = value;
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public PointD Coordinates { 
      get => _coordinates; 
      set
      {
        if (EqualityComparer<PointD>.Default.Equals(_coordinates,value)) return;
        _coordinates = value;
        RaisePropertyChanged(nameof(PropertiesToPrint));
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public string ExternalReference
    {
      get => _externalReference;
      set
      {
        // Ordinal comparison is case-sensitive, so changing "ref" to "Ref" notifies.
        if (string.Equals(_externalReference,value,StringComparison.Ordinal)) return;
        _externalReference = value;
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public string Title
    {
      get => _title;
      set
      {
        if (string.Equals(_title,value,StringComparison.Ordinal)) return;
        _title = value;
        RaisePropertyChanged(nameof(PropertiesToPrint));
        RaisePropertyChanged();
      }
    }

    [SuppressMessage("ReSharper","ExplicitCallerInfoArgument")]
    public IReadOnlyCollection<string> Tags
    {
      get => _tags;
      set
      {
        // Uses object.Equals here. For a List or an array, a new instance holding the same strings
        // compares unequal, so assigning it still notifies.
        if (Equals(_tags,value)) return;
        _tags = value;
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// Each assignment goes through the public setter, so only changed properties notify. The dates
    /// and IsSynchronized are assigned through members inherited from the base.
    /// </summary>
    public void UpdateFrom(ILocation entity)
    {
      CreatedDate = entity.CreatedDate;
      ReceivedDate = entity.ReceivedDate;
      CreatedByUser = entity.CreatedByUser;
      CreatedByTeam = entity.CreatedByTeam;
      ClientId = entity.ClientId;
      Coordinates = entity.Coordinates;
      ExternalReference = entity.ExternalReference;
      Title = entity.Title;
      IsSynchronized = entity.IsSynchronized;
      Tags = entity.Tags;
    }

    /// <summary>
    /// Title may contribute a null value, while Coordinates is rendered through PointD's ToString.
    /// </summary>
    protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
    {
      (nameof(Title),Title),     
      (nameof(Coordinates),Coordinates.ToString()),     
    };


    string IEntity.Id => base.Id;
  }
}
