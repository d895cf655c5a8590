/*
 * Computes a decimal rank for a form inserted at an index among the ranks of the other forms.
 */
using System.Collections.Generic;
using Data.RealmDatabase.Model.Form;
using Realms;

namespace Business.Service.Form
{
    using Data.RealmDatabase.Model.Process;

    public interface IFormRankHelper
    {
        decimal CalculateFormRank(
            IEnumerable<decimal> ranksOfOtherForms,
            int                  insertionIndex
        );
    }
}
