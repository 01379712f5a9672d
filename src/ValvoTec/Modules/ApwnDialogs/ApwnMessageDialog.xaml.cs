/*
 * Code-behind for a message window: the caller sets Text, then shows the window; when it loads,
 * the text goes into the rich-text view, and the close command shuts the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;

namespace ValvoTec.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for ApwnMessageDialog.xaml
    /// </summary>
    public partial class ApwnMessageDialog : Window
    {
        public ApwnMessageDialog()
        {
            InitializeComponent();
        }

        public string Text { get; set; }

        private void ApwnMessageDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // set message text
            TextRange textRange = new TextRange(messageView.Document.ContentEnd, messageView.Document.ContentEnd);
            // The range is empty at ContentEnd, so setting Text appends the message after any
            // existing content; Text must be set before Loaded fires.
            textRange.Text = Text;
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Marks the close command handled so it does not route further.
            e.Handled = true;
            Close();
        }
    }
}
