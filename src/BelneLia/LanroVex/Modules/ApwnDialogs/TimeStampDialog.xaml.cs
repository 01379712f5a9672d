/*
 * Edits a stamp template string in a dialog, where buttons insert placeholder tokens such as
 * "&[TIME] " at a remembered caret position in the text box. Every set of TimeStamp raises
 * PropertyChanged. The caret position is saved when the text box loses focus, used and advanced by
 * each token button, and restored when the box regains focus. OK keeps the edited string, while
 * Cancel sets it to null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using Microsoft.Win32;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for TimeStampDialog.xaml
    /// </summary>
    public partial class TimeStampDialog : Window, INotifyPropertyChanged
    {
        private string m_timeStamp;

        /// <summary>
        /// Insertion point for token buttons. It starts at the end of the initial text, or at 0
        /// when that text is null.
        /// </summary>
        int caretIndex;

        public TimeStampDialog(string Timestamp)
        {
            InitializeComponent();
            TimeStamp = Timestamp;

            if (TimeStamp!=null)
            {
                caretIndex = TimeStamp.Length;
            }
            else
            {
                caretIndex = 0;
            }


            ResizeMode = ResizeMode.NoResize;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string changed)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(changed));
            }
        }
        
        public string TimeStamp
        { get { return m_timeStamp; } set { m_timeStamp = value; OnPropertyChanged("TimeStamp"); } }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// TimeStamp is cleared before closing, so a caller reading it after Cancel gets null.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            TimeStamp = null;
            this.DialogResult = false;
            this.Close();
        }

        private void btn_Time_Click(object sender, RoutedEventArgs e)
        {
            // A null template is treated as empty. For example, "abc" with the caret at 3 becomes
            // "abc&[TIME] ".
            TimeStamp = (m_timeStamp ?? string.Empty).Insert(caretIndex, "&[TIME] ");
            // Advances past the inserted token, which is 8 characters including its trailing
            // space, so the caret goes from 3 to 11.
            caretIndex = caretIndex + 8;
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        private void btn_Date_Click(object sender, RoutedEventArgs e)
        {
            TimeStamp = (m_timeStamp ?? string.Empty).Insert(caretIndex, "&[DATE] ");
            caretIndex = caretIndex + 8;
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        private void btn_Username_Click(object sender, RoutedEventArgs e)
        {
            TimeStamp = (m_timeStamp ?? string.Empty).Insert(caretIndex, "&[USER] ");
            caretIndex = caretIndex + 8;
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        private void btn_Runid_Click(object sender, RoutedEventArgs e)
        {
            TimeStamp = (m_timeStamp ?? string.Empty).Insert(caretIndex, "&[RUNID] ");
            // The "&[RUNID] " token is 9 characters long.
            caretIndex = caretIndex + 9;
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        private void btn_Version_Click(object sender, RoutedEventArgs e)
        {
            // The "&[VERSION] " token is 11 characters long.
            TimeStamp = (m_timeStamp ?? string.Empty).Insert(caretIndex, "&[VERSION] ");
            caretIndex = caretIndex + 11;
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        private void txt_TimeStamp_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clicking a token button takes focus from the text box, so the caret is captured here
            // before the button handler reads it.
            caretIndex = txt_TimeStamp.CaretIndex;
        }

        private void txt_TimeStamp_GotFocus(object sender, RoutedEventArgs e)
        {            
            txt_TimeStamp.CaretIndex = caretIndex;
        }

        /// <summary>
        /// Caps the width at the first laid-out width, so long text does not widen the box.
        /// </summary>
        private void txt_TimeStamp_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).MaxWidth = (sender as TextBox).ActualWidth;
        }
    }
}
