/*
 * Holds a form status history record together with a related form as one read-only value. The
 * constructor stores both references exactly as given, without checks.
 */
using Business.Helper;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;

namespace Business.Service.ItemStatus
{
    internal readonly struct VirtualProcessStatus
    {
        public VirtualProcessStatus(RealmFormStatusHistory formStatusHistory, RealmForm significantForm)
        {
            FormStatusHistory = formStatusHistory;
            SignificantForm = significantForm;
        }

        public RealmFormStatusHistory FormStatusHistory { get; }
        public RealmForm SignificantForm { get; }
    }
}
