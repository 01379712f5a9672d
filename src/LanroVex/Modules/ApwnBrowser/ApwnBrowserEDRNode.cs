/*
 * Opens an EDR browser screen for a block when an ATV interface exists for its data path, and
 * otherwise falls back to the base node's default screen. InternalExecuteShowScreen probes for the
 * interface, maps the block's MODE input to a device type and builds a screen subject through
 * IExchangerDesignFactory. It then either activates a matching open screen or shows a new one. The
 * parent's text at that moment is kept in _oldName, so Renamed can publish a RenameEvent carrying
 * both the old and new names and keys.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using Belnelia.ExchangerDesign.Infrastructure;
using Belnelia.ExchangerDesign.Infrastructure.Events;
using System.Windows.Interop;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Events;
using LanroVex.Modules.ApwnBrowser;
using System.Runtime.InteropServices;

namespace LanroVex.Modules.ApwnBrowser
{
    public class ApwnBrowserEDRNode : ApwnBrowserNode
    {
        /// <summary>
        /// Parent's display text, captured in InternalExecuteShowScreen. It stays null until a
        /// screen has been shown, and Renamed reports it as OldName.
        /// </summary>
        private string _oldName;
        public ApwnBrowserEDRNode(IUnityContainer container)
            : base(container)
        {
        }

        public override void Renamed(string dataPath)
        {
            // Read before base.Renamed runs, so OldKey is the path the node resolved to when this
            // call began. NewKey is the dataPath argument.
            string oldkey = this.DataPathResolved;
            // The new name is the parent tree node's current text. A Parent of any type other than
            // NavigatorTreeNode makes this cast throw.
            string newkey = ((NavigatorTreeNode)Parent).TextReadOnly;
            ((CompositePresentationEvent<RenameEventArgs>)this.EventAggregator.GetEvent<RenameEvent>()).Publish(new RenameEventArgs() { OldName = this._oldName, OldKey = oldkey, NewName = newkey, NewKey = dataPath });

            base.Renamed(dataPath);
        }

        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            IExchangerDesignFactory exchangerDesignFactory = UnityContainer.Resolve<IExchangerDesignFactory>();
            // Without a factory no EDR screen can be built, so the default screen is shown.
            if (exchangerDesignFactory == null)
            {
                base.InternalExecuteShowScreen(options);
                return;
            }

            string datapath = this.DataPathResolved;
            _oldName = ((NavigatorTreeNode)Parent).TextReadOnly;

            // check that the ATV object exists, exit here if it doesn't
            IntPtr interfacePtr = IntPtr.Zero;
            try
            {
                var activationAgent = UnityContainer.Resolve<IEdrActivationAgent>();
                IExchangerDesignProvider edrProvider = UnityContainer.Resolve<IExchangerDesignProvider>();
                // Only whether a non-zero pointer comes back matters. A non-zero result is the
                // test that the ATV object exists for this path.
                interfacePtr = edrProvider.GetATVInterface("Tasc", datapath);
            }
            catch (Exception ex)
            {
                // Failures here are logged and swallowed. interfacePtr stays zero, so control
                // drops to the default screen at the end.
                ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "ApwnBrowserEDRNode.InternalExecuteShowScreen", false);
                // if we get an exception, just throw it away, do the default action
            }

            if (interfacePtr != IntPtr.Zero)    // object exists, key stuff and show EDR form.
            {
                // discard the pointer, dont actually need the interface
                Marshal.Release(interfacePtr);

                // check to see if this is one of the node types supported by the EDR form
                try
                {
                    // check device type
                    string edrDeviceType = "";
                    // For a datapath of "B1" the queried path is "B1.Input.MODE", and its "value"
                    // attribute selects the device type.
                    string ModeInput = string.Format("{0}.Input.MODE", datapath);
                    CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();
                    string Mode = CxsConverter.ValueToString(dataProvider.BatchGet(ModeInput, "value"));
                    // TASCPLUS-RIG, KETTLE and THERMOSIPHON map to "Tasc", ACOL-RIG maps to "Acol"
                    // and APLE-RIG maps to "Aple". Any other mode leaves the type empty, and the
                    // browser is still opened with it.
                    if (Mode == "TASCPLUS-RIG" || Mode == "KETTLE" || Mode == "THERMOSIPHON")
                    {
                        edrDeviceType = "Tasc";
                    }
                    else if (Mode == "ACOL-RIG")
                    {
                        edrDeviceType = "Acol";
                    }
                    else if (Mode == "APLE-RIG")
                    {
                        edrDeviceType = "Aple";
                    }
                    // get the design mode from the data
                    string programInput = string.Format("{0}.Input.PROGRAM_MODE", datapath);
                    string program = "";
                    // PROGRAM_MODE is read the same way and handed to the factory as the last
                    // argument.
                    program = CxsConverter.ValueToString(dataProvider.BatchGet(programInput, "value"));

                    // Open the EDR Browser
                    ScreenSubject screenSubject = exchangerDesignFactory.CreateScreenSubject(ShowFormEventArgs.Header, "Browser", edrDeviceType,
                       _oldName,  // node name
                       datapath,
                       false,
                       program);

                    // If an open screen already satisfies this subject's requirements, it is
                    // activated and no new screen is created.
                    var screen = UnityContainer.Resolve<IShellMainWindow>().SelectScreens(s => screenSubject.SatisfiesScreenRequirements(s.ScreenSubject)).FirstOrDefault();
                    if (screen != null)
                    {
                        screen.Activate();
                        return;
                    }

                    screenSubject.NavigationGroupKey = NavigationGroupKey;
                    ScreenLocation screenLocation = ScreenLocation.Default;
                    // The location defaults to ScreenLocation.Default and is taken from options
                    // only when it carries a value.
                    if (options != null)
                    {
                        if (options.InitialLocation.HasValue)
                        {
                            screenLocation = options.InitialLocation.Value;
                        }
                    }

                    // A new tab is requested only when options exist and their CreateNewTab is
                    // true. A null or false value does not request one.
                    UnityContainer.Resolve<IShellMainWindow>().ShowScreen(new ShowScreenEventArgs
                    {
                        ReuseExisting = ShowScreenReuseOptions.FocusIfOpen,
                        ScreenFactoryKey = EDRScreenFactoryKeys.EDRBrowserFactoryKey,
                        InitialLocation = screenLocation,
                        ScreenSubject = screenSubject,
                        CreateNewTab = options != null && (options.CreateNewTab == true)
                    });
                    // Returning here skips the fallback. Any exception thrown in this block
                    // instead falls through to base.InternalExecuteShowScreen.
                    return;
                }
                catch (Exception)
                {
                    // just give up on the EDR form, do the default action.
                }
            }

            // Reached when the ATV probe failed or returned zero, or when building or showing the
            // EDR screen threw.
            base.InternalExecuteShowScreen(options);
        }
    }
}
