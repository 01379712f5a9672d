/*
 * Shows a WPF window offering to activate economic analysis on the active document. The Activate
 * button shows an error box if Icarus is not installed. Otherwise it calls
 * ActivateEconomicsNew(false) on the active ApwnDocument and then closes the window. On close, a
 * true ShowDlgAgain stores the "econdontshow" setting.
 */
using System;
using System.Windows;
using System.ComponentModel;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class EconomicAnalysisDialog : Window, INotifyPropertyChanged
    {
        private bool                    m_ShowDlgAgain;

        public event PropertyChangedEventHandler PropertyChanged;

        public string HelpFile
        {
            get
            {
                return "userguide3.chm";
            }
        }

        public bool ShowDlgAgain
        {
            get
            {
                return m_ShowDlgAgain;
            }
            set
            {
                // Raises PropertyChanged only on a real change, so bindings are not notified when
                // the same value is assigned again.
                if (m_ShowDlgAgain != value)
                {
                    m_ShowDlgAgain = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowDlgAgain"));
                }
            }
        }

        private void ButtonActivate_Click(object sender, RoutedEventArgs e)
        {
            if (SystemEnvironment.IsIcarusInstalled == false)
            {
                //Activate Economics Analysis failed,Since licensing function is in Icarus, please contact device Manager to install Icarus.
                MMMessageBox.Show(ApwDlgRes.EconomicMsgError, ApwDlgRes.EconomicErrorCaption, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
                // Returns before Close, so the window stays open after the error.
                return;
            }
            else
            {
                // If Application is null, is not an ApwnApplication, or has no active
                // ApwnDocument, nothing is activated and the window still closes.
                if ((Application as ApwnApplication.ApwnApplication)?.ActiveDocument is ApwnDocument activeDocument)
                    activeDocument.ActivateEconomicsNew(false); 
            }
            Close();
        }

        /// <summary>
        /// Static, so every instance of this dialog shares one value, set from outside.
        /// </summary>
        public static IApwnApplication Application { private get; set; }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public EconomicAnalysisDialog()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            if (this.ShowDlgAgain == true)
            {
                // Writes the setting only when ShowDlgAgain is true; otherwise nothing is stored.
                DontAskAgain.SetSettingValue("econdontshow", 1, 1, 0, IntPtr.Zero);
            }
            base.OnClosed(e);
        }
    }
}
