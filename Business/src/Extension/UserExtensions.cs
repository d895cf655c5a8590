/*
 * Provides two ways to build a Realm user: from a sync DTO, and from the IUser contract model. The
 * two fill different sets of fields, so which one created a record decides which fields are set.
 */
namespace Business.Extension
{
    using Business.Contract.Model.User;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.User;

    internal static class UserExtensions
    {
        public static RealmUser ToDB(this SyncUserDTO userDTO)
        {
            userDTO.AssertNotNull(nameof(userDTO));

            return new RealmUser()
            {
                AvatarUrl = userDTO.AvatarUrl,
                CreatedDate = userDTO.CreatedDate,
                ReceivedDate = userDTO.ReceivedDate,
                SyncedDate = userDTO.SyncedDate,
                Current = userDTO.Current,
                DisplayName = userDTO.DisplayName,
                Email = userDTO.Email,
                Id = userDTO.Id,
                Locale = userDTO.Locale,
                DefaultTeamId = userDTO.DefaultTeamId,
            };
        }

        /// <summary>
        /// This overload leaves AvatarUrl, SyncedDate, Current and DefaultTeamId unset. It stores
        /// Locale as text through ToString, and a null Locale gives null.
        /// </summary>
        public static RealmUser ToDB(this IUser user)
        {
            user.AssertNotNull(nameof(user));

            return new RealmUser()
            {
                CreatedDate = user.CreatedDate,
                DisplayName = user.DisplayName,
                ReceivedDate = user.ReceivedDate,
                Email = user.Email,
                Id = user.Id,
                Locale = user.Locale?.ToString(),
            };
        }
    }
}
