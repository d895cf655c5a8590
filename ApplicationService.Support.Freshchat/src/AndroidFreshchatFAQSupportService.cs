using System;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Support.Contract.Service;
using Common.Extension;

namespace ApplicationService.Support.Freshchat
{
    /// <summary>
    /// The help articles over the Freshchat SDK's FAQ screen, for the user the restore id names.
    /// </summary>
    public class AndroidFreshchatFAQSupportService : IFAQSupportService
    {
        private readonly Func<Context> _contextProvider;

        public AndroidFreshchatFAQSupportService(Func<Context> contextProvider)
        {
            contextProvider.AssertNotNull(nameof(contextProvider));

            _contextProvider = contextProvider;
        }

        public bool IsDisplayed { get; private set; }

        public Task DisplayAsync()
        {
            Com.Freshchat.Consumer.Sdk.Freshchat.ShowFAQs(_contextProvider());
            IsDisplayed = true;
            return Task.CompletedTask;
        }

        public Task DismissAsync()
        {
            IsDisplayed = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Identifies the user the SDK already knows with the restore id kept for them.
        /// </summary>
        public void SetRestoreId(string restoreId)
        {
            var freshchat = Com.Freshchat.Consumer.Sdk.Freshchat.GetInstance(_contextProvider());
            freshchat.IdentifyUser(freshchat.User.ExternalId, restoreId);
        }
    }
}
