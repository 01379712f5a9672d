/*
 * Describes a form screen to the shell. A subject carries the form's key, the show-form arguments
 * and the plot wizard rule. Two form subjects match only when their keys are equal, and the key
 * also serves as the navigator path.
 */
using System.ComponentModel;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnFormScreenSubject : ScreenSubject, IPathNavigatorScreenSubject
    {
        [DefaultValue(null)]
        public ShowFormEventArgs ShowFormArgs { get; set; }

        [DefaultValue(null)]
        public string Key { get; set; }

        [DefaultValue(null)]
        public ApwnPlotwizardRule PlotwizardRule { get; set; }

        public override bool SatisfiesScreenRequirements(BelneLia.Visualisation.CommonShell.ScreenSubject screenSubject)
        {
            var subject = screenSubject as ApwnFormScreenSubject;
            // Two form subjects with null keys also match. Any other subject kind falls back to
            // the base rule.
            if (subject != null)
                return Key == subject.Key;
            return base.SatisfiesScreenRequirements(screenSubject);
        }

        string IPathNavigatorScreenSubject.NavigatorPath
        {
            get { return Key; }
        }
    }
}
