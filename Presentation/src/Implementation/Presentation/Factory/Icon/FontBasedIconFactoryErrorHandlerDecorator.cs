/*
 * Wraps another icon factory so that a missing icon is logged as a warning and replaced by an
 * optional fallback icon instead of throwing.
 */
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Icon;

namespace Presentation.Implementation.Presentation.Factory.Icon {
    public class FontBasedIconFactoryErrorHandlerDecorator : IFontBasedIconFactory {
        private readonly IFontBasedIconFactory _innerFactory;
        private readonly ILogger _logger;
        private readonly IFontBasedIcon _fallbackIcon;

        public FontBasedIconFactoryErrorHandlerDecorator(IFontBasedIconFactory innerFactory, ILogger logger,
            IFontBasedIcon fallbackIcon = null) {
            innerFactory.AssertNotNull("innerFactory");
            logger.AssertNotNull("logger");
            _innerFactory = innerFactory;
            _logger = logger;
            _fallbackIcon = fallbackIcon;
        }

        public IFontBasedIcon FromCode(string code) {
            try {
                return _innerFactory.FromCode(code);
            } catch (IconNotFoundException ie) {
                _logger.Warn(ie.Message);
                // With no fallback given, a missing code yields null. Exception types other than
                // IconNotFoundException from the inner factory are not caught.
                return _fallbackIcon;
            }
        }
    }
}
