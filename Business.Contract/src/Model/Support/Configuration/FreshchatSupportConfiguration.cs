/*
 * Holds the restore id for Freshchat support. The constructor stores it without checking it for
 * null.
 */
using JetBrains.Annotations;

namespace Business.Contract.Model.Support.Configuration
{
	public struct FreshchatSupportConfiguration
	{
		public FreshchatSupportConfiguration([NotNull] string restoreId)
		{
			RestoreId = restoreId;
		}
		
		[NotNull]
		public string RestoreId { get; }
	}
}
