/*
 * Strips from a page every effect whose runtime type is exactly one of the listed types;
 * subclasses of a listed type stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class RemoveEffectPageProcessor : IPageProcessor {
        public IList<Type> PageRenderingEffectTypes { get; set; } = new List<Type>();

        public void Process(Page page) {
            if (page == null || this.PageRenderingEffectTypes?.Count == 0) {
                return;
            }
            // Materialized before removal so Effects isn't changed while being enumerated.
            var effects = page.Effects
                .Where(e => this.PageRenderingEffectTypes.Any(t => e?.GetType() == t))
                .ToList();

            foreach (var effect in effects) {
                page.Effects.Remove(effect);
            }
        }
    }
}
