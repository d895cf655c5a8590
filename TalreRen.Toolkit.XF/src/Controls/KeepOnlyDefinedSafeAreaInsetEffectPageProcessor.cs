using System.Linq;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class KeepOnlyDefinedSafeAreaInsetEffectPageProcessor : IPageProcessor {
        public SafeAreaInsets InsetsToKeep { get; set; }

        /// <summary>
        /// ORs together the insets of every SafeAreaInsetEffect on the page (none when it has none).
        /// </summary>
        public void Process(Page page) {
            var definedEffects = page.Effects.Where(e => e is SafeAreaInsetEffect);
            var reduced = definedEffects
                .Select(effect => ((SafeAreaInsetEffect)effect).Insets)
                .Aggregate(SafeAreaInsets.None, (acc, inset) => acc | inset);
            InsetsToKeep = reduced;
        }
    }
}
