/*
 * Declares two event types with no members of their own; both carry plain System.EventArgs.
 */
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class UpdateAddCurveEvent : RoutedCompositePresentationEvent<System.EventArgs>
    {
        public UpdateAddCurveEvent()
            : base()
        {
        }

    }

    /// <summary>
    /// This event has the same shape as UpdateAddCurveEvent, so only its type tells the two apart.
    /// </summary>
    public class UpdateMergePlotEvent : RoutedCompositePresentationEvent<System.EventArgs>
    {
        public UpdateMergePlotEvent()
            : base()
        {
        }
    }
}
