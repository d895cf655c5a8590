/*
 * Contract to configure the head-up display, show a message, and later hide it by the message's
 * string id.
 */
namespace ApplicationService.Contract.Message
{
    public interface IHeadUpDisplayMessageService
    {
        void ConfigureDisplay(HeadUpDisplayConfiguration headUpDisplayConfiguration);

        void Show(HeadUpMessageConfiguration headUpMessageConfiguration);

        void Hide(string headUpMessageId);
    }
}
