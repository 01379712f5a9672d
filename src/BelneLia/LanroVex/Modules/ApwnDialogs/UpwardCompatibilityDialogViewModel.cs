/*
 * Backs an options dialog: the constructor reads settings from the CxsCase into IntegerOption
 * fields, bound int properties change them and set Changed, and SaveValues writes back only the
 * options flagged as changed, then refreshes all forms. Two show options are stored inverted as
 * don't-show settings, and the active CA upgrade value is read from a native call each time.
 */
using System.Windows;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class UpwardCompatibilityDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// Dialog-wide dirty flag; SaveValues writes nothing while it is false.
        /// </summary>
        private bool m_changed;
        private bool m_prop;

        /// <summary>
        /// Called on every read and every set of ACTIVECAUPGRADE, so that value always comes from
        /// the native side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mmg.dll", SetLastError = true)]
        private static extern int GRinqtpsaupgrade();
        IntegerOption m_new_pure_com = new IntegerOption(0);
        IntegerOption m_new_prop_opt = new IntegerOption(0);
        IntegerOption m_new_bin_par = new IntegerOption(0);
        IntegerOption m_new_ada = new IntegerOption(0);
        IntegerOption m_new_mwcalc = new IntegerOption(0);

        /// <summary>
        /// These hold inverted copies of stored settings; the constructor and SaveValues convert in
        /// opposite directions.
        /// </summary>
        IntegerOption m_show_upwardcompDB = new IntegerOption(0);
        IntegerOption m_show_CAupgrade = new IntegerOption(0);
        /// <summary>
        /// Never loaded from the case and never saved; it only caches the last native query.
        /// </summary>
        IntegerOption m_active_CAupgrade = new IntegerOption(0);


        public UpwardCompatibilityDialogViewModel(IUnityContainer container)
        {
            this.UnityContainer = container;

            CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();

            m_new_pure_com.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.new_pure_com", "value");
            m_new_prop_opt.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.new_prop_opt", "value");
            m_new_bin_par.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.new_bin_par", "value");
            m_new_ada.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.new_ada", "value");
            m_new_mwcalc.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.new_mwcalc", "value");

            int dontshow_upwardcompDB_value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.dontshow_upwardcompDB", "value");
            // A stored 1 shows the item as 0, and any other stored value shows it as 1.
            m_show_upwardcompDB.value = dontshow_upwardcompDB_value == 1 ? 0 : 1;
            dontshow_upwardcompDB_value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.tpsaupgrade", "value");
            // The variable is reused for tpsaupgrade: a stored 2 gives show 0, and a stored 0
            // gives show 1.
            m_show_CAupgrade.value = dontshow_upwardcompDB_value >= 1 ? 0 : 1;

            // Reset after loading so that nothing read from the case counts as an edit; setting
            // false raises no event.
            this.Changed = false;

            m_prop = false;
            IApwnDocument document = this.UnityContainer.Resolve<IApwnDocument>();
            if (document != null)
            {
                // Assumes the resolved document is an ApwnDocument; the cast throws if another
                // implementation is registered.
                if (((ApwnDocument)(document)).ActiveMode == ProblemModes.APWN_PROPERTY)
                {
                    m_prop = true;
                }

            }
             
        }

        public int NEWPURECOMP
        {
            get { return m_new_pure_com.value; }
            // Every editable property follows this pattern, so any edit marks the dialog dirty
            // even when the value does not change.
            set { m_new_pure_com.SetValue(value); this.Changed = true; }
        }

        public int NEWROPOPT
        {
            get { return m_new_prop_opt.value; }
            set { m_new_prop_opt.SetValue(value); this.Changed = true; }
        }

        public int NEWBINPAR
        {
            get { return m_new_bin_par.value; }
            set { m_new_bin_par.SetValue(value); this.Changed = true; }
        }

        public int NEWADA
        {
            get { return m_new_ada.value; }
            set { m_new_ada.SetValue(value); this.Changed = true; }
        }

        public int NEWMWCALC
        {
            get { return m_new_mwcalc.value; }
            set { m_new_mwcalc.SetValue(value); this.Changed = true; }
        }

        public int SHOWUPWARDCOMPDB
        {
            get { return m_show_upwardcompDB.value; }
            set { m_show_upwardcompDB.SetValue(value); this.Changed = true; }
        }

        public int SHOWCAUPGRADE
        {
            get { return m_show_CAupgrade.value; }
            set { m_show_CAupgrade.SetValue(value); this.Changed = true; }
        }

        public int ACTIVECAUPGRADE
        {
            get { m_active_CAupgrade.value = GRinqtpsaupgrade(); return m_active_CAupgrade.value; }
            // The incoming value is ignored, so the binding cannot change this option; the setter
            // only refreshes from the native call.
            set { m_active_CAupgrade.value = GRinqtpsaupgrade(); }
        }
       
       
        public bool Changed
        {
            get { return this.m_changed; }
            set
            {
                this.m_changed = value;

                // PropertyChanged fires only when the flag becomes true, so bound views do not see
                // it reset to false.
                if (m_changed)
                {
                    this.OnPropertyChanged("Changed"); 
                }
            }
        }

        public Visibility AspenPropertiesMode
        {
            get
            {
                // Hidden when either the environment flag or the property-mode flag read in the
                // constructor is set.
                return (SystemEnvironment.IsAspenProperties || m_prop)
                           ? Visibility.Collapsed
                           : Visibility.Visible;
            }
        }


        public string HelpFile
        {
            get { return @"userguide1.chm"; }
        }

        
        public void SaveValues()
        {
            if (!this.Changed)
                return;
            else
            {
                CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();

                // Options whose changed flag is not set are skipped, so untouched settings keep
                // their stored values.
                if (m_new_pure_com.changed == true)
                    cxsCase.BatchSet("Top.appModelV8.Settings.new_pure_com", "value", m_new_pure_com.GetValue());
                if (m_new_prop_opt.changed == true)
                    cxsCase.BatchSet("Top.appModelV8.Settings.new_prop_opt", "value", m_new_prop_opt.GetValue());
                if (m_new_bin_par.changed == true)
                    cxsCase.BatchSet("Top.appModelV8.Settings.new_bin_par", "value", m_new_bin_par.GetValue());
                if (m_new_ada.changed == true)
                    cxsCase.BatchSet("Top.appModelV8.Settings.new_ada", "value", m_new_ada.GetValue());
                if (m_new_mwcalc.changed == true)
                    cxsCase.BatchSet("Top.appModelV8.Settings.new_mwcalc", "value", m_new_mwcalc.GetValue());


                int revert_show_upwardcompDB = 0;
                if (m_show_upwardcompDB.changed == true)
                {
                    // The reverse of the load step: show 1 is stored as 0, and anything else as 1.
                    revert_show_upwardcompDB = (m_show_upwardcompDB.GetValue() == 1 ? 0 : 1);
                    cxsCase.BatchSet("Top.appModelV8.Settings.dontshow_upwardcompDB", "value", revert_show_upwardcompDB);
                }

                int revert_show_CAupgrade = 0;
                if (m_show_CAupgrade.changed == true)
                {
                    // Show 1 or more is stored as 0, and less as 2, so a show of 0 is reloaded
                    // from 2 as 0.
                    revert_show_CAupgrade = (m_show_CAupgrade.GetValue() >= 1 ? 0 : 2);
                    cxsCase.BatchSet("Top.appModelV8.Settings.tpsaupgrade", "value", revert_show_CAupgrade);
                }

                // The refresh runs after every write, with this view model as sender, so other
                // forms read the new settings.
                IApwnDocument document = this.UnityContainer.Resolve<IApwnDocument>();
                if (document != null)
                {
                    ((ApwnDocument)(document)).UpdateAllForms(new MMControls.CompositeEvents.UpdateAllEventArgs(), this);
                }

                // Cleared last, so a second call saves nothing until a property changes again.
                this.Changed = false;
            }
        }
    }
}
