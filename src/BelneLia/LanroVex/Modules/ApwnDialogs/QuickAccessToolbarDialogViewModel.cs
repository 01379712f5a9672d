/*
 * Options page with a single list property bound to the purebank setting, plus the Changed and
 * SaveValues members shared with the other option pages; SaveValues here writes nothing to the
 * case and only clears Changed.
 */
using System.Windows;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs.CxsViewModel.ViewData;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class QuickAccessToolbarDialogViewModel : MMViewModel, optionChildViewModel
    {
        private bool m_changed;

        /// <summary>
        /// Registered under the name lstpPureDataBanks_filesymnam at the purebank path; the
        /// property of that name returns it through GetValue.
        /// </summary>
        new public static readonly CxvPropertyDeclaration LstpBinaryDataBank_filesymnam_Property = CxvPropertyDeclaration.Register("lstpPureDataBanks_filesymnam", typeof(QuickAccessToolbarDialogViewModel),
            new CxvVariableProperty { ExposeAs = CxvVariableTypeCode.List_manual, DataPath = "Top.appModelV8.Settings.purebank", AllowSort = true });

        public QuickAccessToolbarDialogViewModel(Microsoft.Practices.Unity.IUnityContainer container)
        {
            this.UnityContainer = container;
            Changed = false;
        }

        public object lstpPureDataBanks_filesymnam
        {
            get
            {
                return base.GetValue(LstpBinaryDataBank_filesymnam_Property);
            }
        }

        #region optionChildViewModel
        /// <summary>
        /// Raises a notification only when set to true.
        /// </summary>
        public bool Changed
        {
            get { return m_changed; }
            set
            {
                m_changed = value;
                if (m_changed)
                    OnPropertyChanged("Changed");
            }
        }

        public string HelpFile
        {
            get { return "userguide1.chm"; }
        }

        public void SaveValues()
        {
            // Skips all work when nothing changed; otherwise it just resets the flag.
            if (!Changed)
                return;

            Changed = false;
        }
        #endregion
    }
}
