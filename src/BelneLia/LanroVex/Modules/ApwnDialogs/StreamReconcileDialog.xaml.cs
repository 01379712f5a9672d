/*
 * Collects the stream reconcile options through check boxes and radio button groups, and returns
 * them in public properties that the caller reads after the dialog closes. The constructor stores
 * the mode flags, seeds each property with a default and sets the matching control. On Loaded,
 * group boxes are enabled or disabled from the stored flags. OK copies the control states back
 * into the properties and Cancel leaves the defaults untouched. The input and other check boxes
 * disable each other.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using ValvoTec;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class StreamReconcileDialog : Window
    {
        #region Fields
        /// <summary>
        /// These flags are kept so that InitializeWindow can apply them once the window has loaded.
        /// </summary>
        private bool m_bMultiStream; 
        private bool m_bHasSpec;
        private bool m_bSelect; 
        #endregion
        public StreamReconcileDialog(IUnityContainer container, bool bMultiStream = true, bool bHasSpec = false, bool bSelect = false, bool bDefaultCheckTearStream = false)
        {
            InitializeComponent();

            m_bMultiStream = bMultiStream;
            m_bHasSpec = bHasSpec;
            m_bSelect = bSelect;

            // Feed is preselected only for multi-stream use outside select mode; the
            // non-short-circuit | has no side effects here.
            if (!m_bMultiStream | bSelect)
                m_feed_check = false;
            else
                m_feed_check = true;
            chkFeed.IsChecked = m_feed_check;
            m_tear_check = false;
            chkTear.IsChecked = m_tear_check;
            // Only the control is checked; m_tear_check stays false until UpdateData reads the box
            // on OK.
            if (bDefaultCheckTearStream)        // Checking the "Tear" stream checkbox.
                chkTear.IsChecked = true;
            m_input_check = false;
            chkInput.IsChecked = m_input_check;
            m_other_check = false;
            chkOther.IsChecked = m_other_check;

            // In each group, index 0 corresponds to the first button, which is checked here as the
            // default.
            m_input_radio = 0;
            Input_Radio.IsChecked = true;
            m_tp_radio = 0;
            TP_Radio.IsChecked = true;
            m_cf_radio = 0;
            CF_Radio.IsChecked = true;
            m_mimole_radio = 0;
            MIMole_Radio.IsChecked = true;
            m_cimole_radio = 0;
            CIMole_Radio.IsChecked = true;

            UnityContainer = container;

            SetOwner();
        }

        #region Fields
        /// <summary>
        /// Constructor defaults; UpdateData overwrites them only on OK.
        /// </summary>
        public bool m_feed_check { get; set; }
        public bool m_tear_check { get; set; }
        public bool m_input_check { get; set; }
        public bool m_other_check { get; set; }

        public int m_input_radio { get; set; }
        public int m_tp_radio { get; set; }
        public int m_cf_radio { get; set; }
        public int m_mimole_radio { get; set; }
        public int m_cimole_radio { get; set; }

        public string m_strDefaultMsg { get; private set; }

        #endregion

        #region Properties
        public string HelpFile
        {
            get { return "userguide1.chm"; }
        }

        public IUnityContainer UnityContainer { get; set; }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeWindow();
        }
        private void InitializeWindow()
        {
            // This is the same condition that left Feed unchecked in the constructor.
            if (!m_bMultiStream || m_bSelect)
                gbxSSTR.IsEnabled = false;

            // Without a spec the SVTR group is disabled; with one, the four group boxes are
            // enabled or disabled from the current Input_Radio state.
            if (!m_bHasSpec)
                gbxSVTR.IsEnabled = m_bHasSpec;
            else
                Input_Radio_Click(null, null);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // Copies the control states into the properties; Cancel skips this, so the properties
            // keep their constructor values.
            UpdateData();
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void UpdateData()
        {
            // An indeterminate (null) check state counts as false.
            m_feed_check = chkFeed.IsChecked ?? false;
            m_tear_check = chkTear.IsChecked ?? false;

            m_input_check = chkInput.IsChecked ?? false;
            m_other_check = chkOther.IsChecked ?? false;
            // Each group maps its checked button to an index. If none is checked, the previous
            // value is kept, and if several are checked, the last test wins.
            if (Input_Radio.IsChecked == true)
            { m_input_radio = 0; }
            if (Select_Radio.IsChecked == true)
            { m_input_radio = 1; }

            if (TP_Radio.IsChecked == true)
            { m_tp_radio = 0; }
            if (TV_Radio.IsChecked == true)
            { m_tp_radio = 1; }
            if (PV_Radio.IsChecked == true)
            { m_tp_radio = 2; }

            if (CF_Radio.IsChecked == true)
            { m_cf_radio = 0; }
            if (TF_Radio.IsChecked == true)
            { m_cf_radio = 1; }

            if (MIMole_Radio.IsChecked == true)
            { m_mimole_radio = 0; }
            if (MIMass_Radio.IsChecked == true)
            { m_mimole_radio = 1; }
            if (MISTDVOL_Radio.IsChecked == true)
            { m_mimole_radio = 2; }

            if (CIMole_Radio.IsChecked == true)
            { m_cimole_radio = 0; }
            if (CIMass_Radio.IsChecked == true)
            { m_cimole_radio = 1; }

        }

        private void chkInput_Click(object sender, RoutedEventArgs e)
        {
            //if we have selected input check then other check option will be disabled
            if (chkInput.IsChecked == true)
            {
                // Checking Input disables Other, and clearing it enables Other again.
                chkOther.IsEnabled = false;
            }
            else
            {
                chkOther.IsEnabled = true;
            }
        }

        private void chkOther_Click(object sender, RoutedEventArgs e)
        {
            //if we have selected other check then input check option will be disabled
            if (chkOther.IsChecked == true)
            {
                // Mirrors chkInput_Click, so at most one of the two can be checked through the UI.
                chkInput.IsEnabled = false;
            }
            else
            {
                chkInput.IsEnabled = true;
            }
        }

        private void SetOwner()
        {
            var app = UnityContainer.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (app == null)
                return;

            var mainwin = app.ActiveWindow as ValvoTecWindow;
            if (mainwin != null)
                this.Owner = mainwin;
        }

        #region Enable/Disable GroupBox controls
        private void Input_Radio_Click(object sender, RoutedEventArgs e)
        {
            // Parsed as (IsChecked ?? false) ? false : true, so the four boxes are enabled exactly
            // when Input_Radio is not checked; for example, checked gives false and null gives
            // true.
            gbxSV.IsEnabled = gbxTV.IsEnabled = gbxBFCS.IsEnabled = gbxBFMS.IsEnabled = Input_Radio.IsChecked ?? false ? false : true;
        }

        private void Select_Radio_Click(object sender, RoutedEventArgs e)
        {
            // Selecting this button changes Input_Radio's state, so the shared handler recomputes
            // the group boxes.
            Input_Radio_Click(sender, e);
        }

        #endregion
    }
}
