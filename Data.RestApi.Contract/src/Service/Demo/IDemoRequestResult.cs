namespace Data.RestApi.Contract.Service.Demo
{
	/// <summary>
	/// The demo account the server made: where it is, its user and its project.
	/// </summary>
	public interface IDemoRequestResult
	{
		string CompanyURL { get; }

		IDemoUser User { get; }

		IDemoProject Project { get; }
	}
}
