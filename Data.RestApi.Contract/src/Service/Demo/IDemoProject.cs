namespace Data.RestApi.Contract.Service.Demo
{
	/// <summary>
	/// The project made for a demo account.
	/// </summary>
	public interface IDemoProject
	{
		string Id { get; }

		string Code { get; }
	}
}
