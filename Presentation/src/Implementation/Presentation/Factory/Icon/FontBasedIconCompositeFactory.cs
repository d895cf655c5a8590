/*
 * Asks a list of icon factories in turn for a code and returns the first non-null icon. A
 * factory's IconNotFoundException counts the same as a null result and moves the search on to the
 * next factory.
 */
using System.Collections.Generic;
using Common.Extension;
using Presentation.Contract.Icon;

namespace Presentation.Implementation.Presentation.Factory.Icon {
    public class FontBasedIconCompositeFactory : IFontBasedIconFactory {
        private readonly IEnumerable<IFontBasedIconFactory> _factories;

        public FontBasedIconCompositeFactory(IEnumerable<IFontBasedIconFactory> factories) {
            factories.AssertNotNull("factories");
            _factories = factories;
        }

        /// <summary>
        /// The factories are enumerated afresh on each call. If none matches, which includes an
        /// empty list, it throws IconNotFoundException naming the code.
        /// </summary>
        public IFontBasedIcon FromCode(string code) {
            foreach (var factory in _factories) {
                // Only IconNotFoundException is caught; any other exception from a factory ends
                // the search and propagates.
                try {
                    var matchingFontBasedIcon = factory.FromCode(code);
                    if (matchingFontBasedIcon != null) {
                        return matchingFontBasedIcon;
                    }
                } catch (IconNotFoundException) {
                    // Do nothing
                }
            }

            throw new IconNotFoundException("Icon " + code + " not found in any of the font factories");
        }
    }
}
