// Stand-in for the maker's common shell (BelneLia.Visualisation.CommonShell): screens, their
// subjects and states, shell events. Only the members the program calls.
using System;
using System.Windows;
using Microsoft.Practices.Composite.Presentation.Events;

namespace BelneLia.Visualisation.CommonShell
{
    /// <summary>What a screen shows; the shell keeps it to find or re-create the screen.</summary>
    public partial class ScreenSubject
    {
    }

    /// <summary>The state of a screen that the shell saves with the layout and hands back.</summary>
    public partial class ScreenState
    {
        public bool IsRestoreFromSavedLayout { get; set; }
    }

    /// <summary>An event published on the UI thread when one is running.</summary>
    public partial class RoutedCompositePresentationEvent<TPayload> : CompositePresentationEvent<TPayload>
    {
        public void DispatcherPublish(TPayload payload)
        {
            Application application = Application.Current;
            if (application != null && !application.Dispatcher.CheckAccess())
                application.Dispatcher.Invoke(new Action(() => Publish(payload)));
            else
                Publish(payload);
        }
    }
}

namespace BelneLia.Visualisation.CommonShell
{
    /// <summary>A screen of the shell: a content control with a header, made for a subject.</summary>
    public partial class ScreenContentControl : System.Windows.Controls.ContentControl
    {
        public object Header { get; set; }

        public Microsoft.Practices.Unity.IUnityContainer UnityContainer { get; set; }

        public ScreenSubject ScreenSubject { get; set; }
    }
}

namespace BelneLia.Visualisation.CommonShell
{
    /// <summary>A subject that is a plain string.</summary>
    public partial class StringScreenSubject : ScreenSubject
    {
        public string subject { get; set; }
    }
}
