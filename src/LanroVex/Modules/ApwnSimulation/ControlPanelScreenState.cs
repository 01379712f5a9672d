namespace LanroVex.Modules.ApwnSimulation
{
	using BelneLia.Visualisation.CommonShell;

	/// <summary>
	/// The state of the control panel
	/// </summary>
	public class ControlPanelScreenState : ScreenState
	{
		/// <summary>
		/// Gets or sets a value indicating whether convergence pane is expanded.
		/// </summary>
		/// <value>
		///   <c>true</c> if convergence pane is expanded; otherwise, <c>false</c>.
		/// </value>
		public bool IsConvergencePaneExpanded
		{
			// Kept in the saved screen state so the convergence pane reopens expanded or collapsed
			// the way it was left.
			get; set;
		}

		/// <summary>
		/// Gets or sets the selected watch item.
		/// </summary>
		/// <value>
		/// The selected watch item.
		/// </value>
		public string SelectedWatchItem
		{
			// Holds the watch item as a string; null means no watch item has been selected.
			get; set;
		}
	}
}
