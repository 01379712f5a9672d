/*
 * A browser node whose screen is the column analysis hydraulic plots view, opened through the
 * column analysis presenter. Showing the screen rebuilds the screen subject and has the presenter
 * display it, reusing an existing screen unless the caller's options say otherwise. On rename, an
 * open hydraulic plots screen keyed by the old path is closed before the base rename and shown
 * again after it.
 */
using System;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.ColumnAnalysis.UserInterfaces.Screens;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using System.Linq;

namespace LanroVex.Modules.ApwnBrowser
{
    public class CAHydraulicPlotsBrowerNode : ApwnBrowserNode
    {
        public CAHydraulicPlotsBrowerNode(IUnityContainer container)
            : base(container)
        { }

        public override void Renamed(string dataPath)
        {
            // A rename to the same path is a no-op, so an open screen is not closed and reopened
            // for nothing.
            if (DataPathResolved == dataPath)
            {
                return;
            }

            bool isScreenOpen = false;
            var shellWindow = UnityContainer.Resolve<IShellMainWindow>();
            // A screen matches by factory key, by subject type and by a column option key equal to
            // the path as it is before the rename.
            var screens = shellWindow.SelectScreens(p => p.ScreenFactoryKey == "HydraulicPlotsScreenFactoryKey" &&
                                                         p.ScreenSubject is HydraulicPlotsScreenSubject &&
                                            (p.ScreenSubject as HydraulicPlotsScreenSubject).ColumnOptionKey == DataPathResolved);
            if (null != screens && screens.Count() > 0)
            {
                // Hydraulic Plot screen is open and ChannelOption panel needs to refresh.
                isScreenOpen = true;
            }
            var presenter = UnityContainer.Resolve<IColumnAnalysisPresenter>();
            if (isScreenOpen)
            {
                presenter.CloseHydraulicPlotsScreen(UnityContainer, this.DataPathResolved);
            }

            // The close above used the path read before this call; the reopen below reads
            // DataPathResolved again after it and builds a fresh subject and header.
            base.Renamed(dataPath);

            if (isScreenOpen)
            {
                this.ScreenSubject = CreateScreenSubject();
                presenter.ShowHydraulicPlotsScreen(UnityContainer, DataPathResolved, GenerateFormHeader(), null);
            }
        }

        public override bool HasScreenToShow()
        {
            return true;
        }

        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            ScreenSubject = CreateScreenSubject();

            if (options == null)
            {
                // Without caller options an existing hydraulic plots screen is reused.
                options = new ShowScreenOptions() { ReuseExisting = ShowScreenReuseOptions.ReuseExisting };
            }

            var presenter = UnityContainer.Resolve<IColumnAnalysisPresenter>();
            presenter.ShowHydraulicPlotsScreen(UnityContainer, DataPathResolved, GenerateFormHeader(), options);
        }
    }
}
