/*
 * Hosts a content view typed to CompanyUrlViewModel and exposes the effect and behavior lists of
 * its two entry controls so outside code can attach them.
 */
using System.Collections.Generic;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Company;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Company
{
    public partial class CompanyUrlContentView : BaseContentView<CompanyUrlViewModel>
    {
        public CompanyUrlContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands back the entry's own list rather than a copy, so items added here act on the
        /// control.
        /// </summary>
        public IList<Effect> CompanyUrlCodeEntryEffects => CompanyUrlCodeEntry.Effects;

        public IList<Behavior> CompanyUrlCodeEntryBehaviors => CompanyUrlCodeEntry.Behaviors;

        public IList<Effect> CompanyUrlApiEntryEffects => CompanyUrlApiEntry.Effects;

        public IList<Behavior> CompanyUrlApiEntryBehaviors => CompanyUrlApiEntry.Behaviors;
    }
}
