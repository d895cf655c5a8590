/*
 * Computes a decimal rank that places a new form at a given index among existing form ranks once
 * they are sorted ascending. Inside the list it uses the midpoint of the two neighbouring ranks.
 * At index 0 the lower neighbour is taken as zero, and at the end it uses the smallest integer
 * above the last rank.
 */
using Business.Contract.Service.Form;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extension;

namespace Business.Service.Form
{
    public class FormRankHelper : IFormRankHelper
    {
        public decimal CalculateFormRank(IEnumerable<decimal> ranksOfOtherForms, int insertionIndex)
        {
            ranksOfOtherForms.AssertNotNull(nameof(ranksOfOtherForms));

            // OrderBy is deferred, so Count and each ElementAt call enumerate and sort the input
            // again.
            var rankedForms = ranksOfOtherForms.OrderBy(rank => rank);
            var numberOfOtherForms = rankedForms.Count();

            // An index equal to the count is allowed and means append. Anything negative or larger
            // throws.
            ArgumentCheck(numberOfOtherForms, insertionIndex);

            // For ranks {1, 2} at index 0 this is 0, giving (0 + 1) / 2 = 0.5; at index 1 it is 1,
            // giving (1 + 2) / 2 = 1.5.
            var rankBeforeInsertWhenInsertionIndexIsZero = CalculateRankPreviousToInsertionIndex(rankedForms, insertionIndex);

            var shouldInsertToTheLast = insertionIndex == numberOfOtherForms;

            decimal formRank;

            if (shouldInsertToTheLast)
            {
                // An empty list at index 0 gives Ceiling(0) = 0, which equals its input, so the
                // rank becomes 1.
                formRank = CalculateSmallestIntegerThatIsGreaterThanTheInputNumber(rankBeforeInsertWhenInsertionIndexIsZero);
            }
            else
            {
                var rankAfterInsert = CalculateRankNextToInsertionIndex(rankedForms, insertionIndex);
                formRank = (rankBeforeInsertWhenInsertionIndexIsZero + rankAfterInsert) / 2;
            }

            // Caps the result at 16 decimal places.
            return decimal.Round(formRank, 16);
        }

        private void ArgumentCheck(int numberOfOthersForms, int insertionIndex)
        {
            if (insertionIndex < 0)
            {
                throw new ArgumentOutOfRangeException("Insertion index must be a positive number.");
            }

            if (insertionIndex > 0 && insertionIndex > numberOfOthersForms)
            {
                throw new ArgumentOutOfRangeException(string.Format("Cannot insert to index {0} while having only {1} forms.", insertionIndex, numberOfOthersForms));
            }
        }

        private decimal CalculateRankPreviousToInsertionIndex(IOrderedEnumerable<decimal> orderedRanksOfForms, int insertionIndex)
        {
            if (insertionIndex == 0)
            {
                return decimal.Zero;
            }

            return orderedRanksOfForms.ElementAt(insertionIndex - 1);
        }

        private decimal CalculateRankNextToInsertionIndex(IOrderedEnumerable<decimal> orderedRanksOfForms, int insertionIndex)
        {
            return orderedRanksOfForms.ElementAt(insertionIndex);
        }

        private decimal CalculateSmallestIntegerThatIsGreaterThanTheInputNumber(decimal inputNumber)
        {
            // 2.5 becomes 3, while an exact integer such as 3 is bumped to 4 so the result is
            // strictly greater.
            var formRank = decimal.Ceiling(inputNumber);

            if (formRank == inputNumber)
            {
                return formRank + decimal.One;
            }

            return formRank;
        }
    }
}
