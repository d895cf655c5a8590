/*
 * Chains page processors: Process passes one page to each listed processor in list order, doing
 * nothing for a null page or an empty list.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class CompositePageProcessor : IPageProcessor {
        public IList<IPageProcessor> Processors { get; set; } = new List<IPageProcessor>();

        public void Process(Page page) {
            if (page == null || this.Processors?.Count == 0) {
                return;
            }

            foreach (var item in this.Processors) {
                item.Process(page);
            }
        }
    }
}
