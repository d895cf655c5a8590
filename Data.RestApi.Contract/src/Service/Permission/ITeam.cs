namespace Data.RestApi.Contract.Service.Permission
{
	/// <summary>
	/// The team a set of permission rules applies to.
	/// </summary>
	public interface ITeam
	{
		string Id { get; }
	}
}
