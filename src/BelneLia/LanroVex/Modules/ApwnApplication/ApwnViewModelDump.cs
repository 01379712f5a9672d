/*
 * Shows a string as editable, scrollable text in a document control headed "View Dump".
 * CreateScreen resolves the control from the Unity container, which supplies the container to the
 * constructor, then copies the subject string into the text box through Text.
 */
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnViewModelDump : ApwnDocumentControl
    {
        private readonly TextBox _textBox;

        public ApwnViewModelDump(IUnityContainer container)
        {
            this.UnityContainer = container;
            // The box stretches to fill the control, and its scroll bars appear only when the text
            // overflows.
            _textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            _textBox.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            _textBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            this.Content = _textBox;
            this.Header = "View Dump";
        }

        public static ApwnViewModelDump CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {

            ApwnViewModelDump screen = container.Resolve<ApwnViewModelDump>();
            // screenSubject must be a StringScreenSubject, or the as-cast yields null and reading
            // subject throws.
            screen.Text = (screenSubject as StringScreenSubject).subject;

            return screen;
        }

        /// <summary>
        /// Text has no field of its own and passes straight through to the text box, so edits the
        /// user types are returned by the getter.
        /// </summary>
        public string Text
        {
            get
            {
                return _textBox.Text;
            }
            set
            {
                _textBox.Text = value;
            }
        }
    }
}
