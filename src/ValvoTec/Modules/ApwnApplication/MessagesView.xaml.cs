/*
 * Code-behind for a messages document control; instances come from a static factory that resolves
 * them through the Unity container.
 */
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using Microsoft.Practices.Unity;

namespace ValvoTec.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for MessagesView.xaml
    /// </summary>
    public partial class MessagesView : ApwnDocumentControl
    {
        public MessagesView()
        {
            InitializeComponent();
        }

        public static MessagesView CreateScreen(IUnityContainer container, object screenSubject, object screenState)
        {
            // The subject and state arguments are not passed to the resolved view.
            return container.Resolve<MessagesView>();
        }
    }
}
