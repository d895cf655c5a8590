/*
 * Mutable record of whether a field value was computed, plus any computation error text.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
	public struct ComputationInfo : IComputationInfo
	{
		public bool? IsComputed { get; set; }
	
		public string ComputationError { get; set; }
	}
}
