/*
 * Picks a form's current status entry from its history: entries not yet received rank first, then
 * the newest received date, then the newest created date; a null form or an empty history gives
 * null.
 */
using System.Linq;
using Business.Service.ItemStatus;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;

namespace Business.Implementation.Service.ItemStatus
{
    internal class RealmFormStatusEvaluator : IRealmFormStatusEvaluator
    {
        public RealmFormStatusHistory EvaluateStatus(RealmForm form)
        {
            if (form == null)
            {
                return null;
            }

            var historyItem = form.FormStatusHistory
                .ToList()
                .OrderByDescending(x => x.ReceivedDate ?? System.DateTimeOffset.MaxValue)
                .ThenByDescending(x => x.CreatedDate)
                .FirstOrDefault();

            return historyItem;
        }
    }
}
