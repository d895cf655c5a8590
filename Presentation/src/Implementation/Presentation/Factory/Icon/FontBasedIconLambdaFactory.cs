/*
 * Adapts a delegate to the icon factory interface, so each lookup is simply a call of the delegate
 * with the code.
 */
using System;
using Common.Extension;
using Presentation.Contract.Icon;

namespace Presentation.Implementation.Presentation.Factory.Icon {
    public class FontBasedIconLambdaFactory : IFontBasedIconFactory {
        private readonly Func<string, IFontBasedIcon> _lambdaFactory;

        public FontBasedIconLambdaFactory(Func<string, IFontBasedIcon> lambdaFactory) {
            lambdaFactory.AssertNotNull("lambdaFactory");
            _lambdaFactory = lambdaFactory;
        }

        /// <summary>
        /// Whatever the delegate returns or throws, null included, reaches the caller unchanged.
        /// </summary>
        public IFontBasedIcon FromCode(string code) => _lambdaFactory.Invoke(code);
    }
}
