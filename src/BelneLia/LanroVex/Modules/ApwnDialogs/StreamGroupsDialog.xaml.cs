/*
 * Wires a stream-group window to a view model built from the container and the group name, and
 * registers a dialog screen factory when the module starts. The window keeps no state of its own:
 * its close and double-click handlers find the view model through DataContext and pass the work on
 * to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelneLia.LanroVex.Localization;

using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMForms;
using BelneLia.Visualisation.CommonShell;

using BelneLia.LanroVex.MMForms.GridForms;
using BelneLia.LanroVex.MMForms.SummaryGrid;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using Microsoft.Practices.Composite.Modularity;
using ValvoTec.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	/// <summary>
	/// Interaction logic for StreamGroupsDialog.
	/// </summary>
	public partial class StreamGroupsDialog : Window
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StreamGroupsDialog"/> class.
		/// </summary>
		public StreamGroupsDialog(IUnityContainer container, string groupName)
		{
			InitializeComponent();
			// The view model also gets the window itself. Each handler below casts DataContext
			// back to this type, so setting any other DataContext quietly turns them all off.
			DataContext = new StreamGroupsDialogViewModel(container, groupName, this);
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			StreamGroupsDialogViewModel viewModel = DataContext as StreamGroupsDialogViewModel;
			if (viewModel != null)
			{
				viewModel.OnClosed(sender, e);
			}
		}

		private void lstAvailableStreams_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			StreamGroupsDialogViewModel viewModel = DataContext as StreamGroupsDialogViewModel;
			// A double-click on the available list acts like pressing Add, run with a null
			// parameter. Nothing happens if the command is not set.
			if (viewModel != null && viewModel.AddCommand != null)
			{
				viewModel.AddCommand.Execute(null);
			}
		}

		private void lstSelectedStreams_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			StreamGroupsDialogViewModel viewModel = DataContext as StreamGroupsDialogViewModel;
			// The same pattern in reverse: a double-click on the selected list runs Remove.
			if (viewModel != null && viewModel.RemoveCommand != null)
			{
				viewModel.RemoveCommand.Execute(null);
			}
		}
	}

	[Module(ModuleName = "BelneLia.LanroVex.Modules.ApwnDialogs")]
	public class TDEDialogModule : IModule
	{
		private readonly IUnityContainer _container;
		private readonly IScreenFactoryCatalog _screenFactoryCatalog;

		/// <summary>
		/// Initializes a new instance of the <see cref="TDEDialogModule" /> class.
		/// </summary>
		public TDEDialogModule(IUnityContainer container, IScreenFactoryCatalog screenFactoryCatalog)
		{
			_container = container;
			_screenFactoryCatalog = screenFactoryCatalog;
		}
		/// <summary>
		/// Notifies the module that it has be initialized.
		/// </summary>
		public void Initialize()
		{
			// The factory is stored under the TDEDialogScreenFactory key, and the catalog calls
			// TDEDialog.CreateScreen through it.
			_screenFactoryCatalog.RegisterScreenFactory(new DelegateScreenFactory(ScreenFactoryKeys.TDEDialogScreenFactory, TDEDialog.CreateScreen));
		}
	}
}
