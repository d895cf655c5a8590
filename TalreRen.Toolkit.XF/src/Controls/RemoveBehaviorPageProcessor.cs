/*
 * Strips from a page every behavior whose runtime type is exactly one of the listed types;
 * subclasses of a listed type are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class RemoveBehaviorPageProcessor : IPageProcessor {
        public IList<Type> PageRenderingBehaviorTypes { get; set; } = new List<Type>();

        public void Process(Page page) {
            if (page == null || this.PageRenderingBehaviorTypes?.Count == 0) {
                return;
            }
            // Copied to a list first so removal doesn't alter Behaviors mid-enumeration.
            var behaviors = page.Behaviors
                .Where(e => this.PageRenderingBehaviorTypes.Any(t => e?.GetType() == t))
                .ToList();

            foreach (var behavior in behaviors) {
                page.Behaviors.Remove(behavior);
            }
        }
    }
}
