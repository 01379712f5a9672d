/*
 * Connects the flowsheet control's ribbon and menus to the drawing object held in pfs and to the
 * case settings under Top.appModelV8.Settings. The selection readers copy the line and fill
 * attributes of the current selection into the shared m_i fields and flags, then show them on the
 * MTLine, MTWeight and MTFill menus. The commands are created lazily as DelegateCommand instances;
 * most execute handlers call pfs directly or flip a setting through BatchGet and BatchSet. Grid
 * and snap share one setting, which UpdateDisplayAidsRibbonGroup reads back into the dependency
 * properties. While it does so, m_bGridResolutionChangedFromOptionDialog stops OnPropertyChanged
 * from writing the grid resolution back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shapes;

using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.AspenCxs;
using BelneLia.CommonShell.Controls.Startup;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using System.IO.MemoryMappedFiles;
using Microsoft.Win32;
using System.Windows.Threading;
using BelneLia.LanroVex.AddInContracts;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Controls;
using BelneLia.LanroVex.MMControls;
using BelneLia.ActivationDashboard.Infrastructure;
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.Runtime.InteropServices.ComTypes;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Forms;
using BelneLia.LanroVex.WpfFindComponent;
using ValvoTec;

#region apwn namespace
namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
	public partial class ApwnFlowsheetControl
	{

		#region Fill Event Handler

		/// <summary>
		/// Reads the selection's attributes and shows them on the Line and Fill menus. strMenuName
		/// "Line" refreshes only the line menu, "Fill" only the fill menu, and an empty string
		/// refreshes both. Nothing happens while pfs is null.
		/// </summary>
		private void InitializeLineAndFill( string strMenuName )
		{
			if (pfs != null)
			{
				// Every attribute starts at zero, m_iUseDefault included, so values from an
				// earlier selection do not leak into the branches below.
				m_iLineType   = 0;
				m_iLineWeight = 0;
				m_iLineColor  = 0;
				m_iColorFill  = 0;
				m_iFilled     = 0;
				m_iOutline    = 0;
				m_iUseDefault = 0;

				m_bDrawItemsSelected = pfs.GetObjectTypeSelected(1);
				m_bStreamsSelected   = pfs.GetObjectTypeSelected(4);

				// Exactly one of the four branches below matches the two flags. Each single-type
				// branch turns a positive weight into a zero-based one: a reported weight of 3
				// becomes 2, while 0 stays 0.
				if (m_bDrawItemsSelected && !m_bStreamsSelected)
				{
					pfs.GetSelectedDrawAttributes(ref m_iLineColor, ref m_iColorFill, ref m_iOutline, ref m_iFilled, ref m_iLineType, ref m_iLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineWeight = m_iLineWeight > 0 ? m_iLineWeight - 1 : m_iLineWeight;
				}
				// Streams report no fill or outline, so those fields stay at zero here.
				if (!m_bDrawItemsSelected && m_bStreamsSelected)
				{
					pfs.GetSelectedStreamAttributes(ref m_iUseDefault, ref m_iLineColor, ref m_iLineType, ref m_iLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineWeight = m_iLineWeight > 0 ? m_iLineWeight - 1 : m_iLineWeight;
				}

				// With both kinds selected, each line attribute keeps its value only when the draw
				// items and streams agree, and is set to -1 otherwise. For example, draw weight 3
				// and stream weight 3 give 2, while 3 and 4 give -1. The fill values come from the
				// draw items alone.
				if (m_bDrawItemsSelected && m_bStreamsSelected)
				{
					int iStreamColor = 0;
					int iStreamLineType = 0;
					int iStreamLineWeight = 0;

					pfs.GetSelectedDrawAttributes(ref m_iLineColor, ref m_iColorFill, ref m_iOutline, ref m_iFilled, ref m_iLineType, ref m_iLineWeight);
					pfs.GetSelectedStreamAttributes(ref m_iUseDefault, ref iStreamColor, ref iStreamLineType, ref iStreamLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineColor = (iStreamColor == m_iLineColor) ? (m_iLineColor) : (-1);
					m_iLineType = (iStreamLineType == m_iLineType) ? (m_iLineType) : (-1);
					m_iLineWeight = (iStreamLineWeight == m_iLineWeight) ? (m_iLineWeight - 1) : (-1);
				}

				// With nothing selected, the menus show the drawing's current defaults. Both flags
				// are false here, so LineUseDefault and LineOutline are both set to false, and the
				// early return skips the menu refresh below.
				if (m_bDrawItemsSelected == false && m_bStreamsSelected == false)
				{
					m_iLineWeight = pfs.GetLineWeightCurIndex();
					m_iLineType   = pfs.GetLineTypeCurIndex();
					m_iLineColor  = pfs.GetColorCurIndex();
					LineUseDefault = m_bStreamsSelected && m_iUseDefault == (int)AW_BOOL.AW_TRUE;
					LineOutline = m_bDrawItemsSelected && m_iFilled != 0;
					return;
				}
				else
				{
					// NoFillChecked is true exactly when m_iFilled is zero.
					NoFillChecked = !(m_iFilled != 0);
					LineUseDefault = m_bStreamsSelected;
					LineOutline = m_bDrawItemsSelected && m_iFilled == 1;
					// The outline item is checked only for a filled item with zero outline, for
					// example m_iFilled 1 and m_iOutline 0. The three checks that follow then
					// force it off for unfilled items and for selections without draw items.
					LineOutlineChecked = !(m_iOutline != 0) && m_iFilled == 1;
					LineUseDefaultChecked = (m_iUseDefault == (int)AW_BOOL.AW_TRUE);
					FillMenuActive = m_bDrawItemsSelected && m_iFilled != (int)AW_FILL_BACK_CONDITION.AW_FILLSELECT_NOSELECTED;
					LineMenuActive = m_bDrawItemsSelected || m_bStreamsSelected;

					if (m_iOutline != 0 && m_iFilled == 0) {
						LineOutlineChecked = false;
					}	

					if (m_iOutline == 0 && m_iFilled == 1) {
						LineOutlineChecked = !(m_iOutline != 0);
					}

					if (!m_bDrawItemsSelected) {
						LineOutlineChecked = false;
					}
				}

				// The hard-coded indices 0, 5 and 6 depend on the order of the items inside
				// MTLine.
				if (strMenuName == "Line" || strMenuName == "") {

					// Bottom-level Template
					ToolMenuItem toolMenuItem = MTLine.Items[0] as ToolMenuItem;
					// ApplyTemplate must run first so that Template.FindName can find the colour
					// picker part inside the template.
					toolMenuItem.ApplyTemplate();
					TextColorPicker colorPicker = toolMenuItem.Template.FindName("LineColorPicker", toolMenuItem) as TextColorPicker;
					colorPicker.ColorSelect = m_iLineColor;
					MTLine.Tag = colorPicker.ColorSelect;
					(MTLine.Items[5] as ToolMenuItem).Tag = LineOutlineChecked;
					(MTLine.Items[6] as ToolMenuItem).Tag = LineUseDefaultChecked;

				}

				if (strMenuName == "Fill" || strMenuName == "") {

					// Bottom Level Template
					ToolMenuItem toolMenuItem = MTFill.Items[0] as ToolMenuItem;
					toolMenuItem.ApplyTemplate();
					TextColorPicker colorPicker = toolMenuItem.Template.FindName("FillColorPicker", toolMenuItem) as TextColorPicker;
					// An unfilled selection shows -1 in both the picker and the Fill tag, instead
					// of a stale fill colour.
					colorPicker.ColorSelect = (m_iFilled > 0) ? (m_iColorFill) : (-1);
					MTFill.Tag = (m_iFilled > 0) ? (m_iColorFill) : (-1);
					(MTFill.Items[2] as ToolMenuItem).Tag = NoFillChecked;			

				}

			}
		}

		/// <summary>
		/// Same attribute gathering as InitializeLineAndFill, but it only updates the flags and the
		/// Line, Weight and Fill tags; it does not touch the colour pickers. Unlike InitializeLineAndFill,
		/// it does not reset m_iUseDefault, so a value from an earlier selection can remain when no
		/// streams are selected. The drawing's attribute record of the selection then sets the
		/// attribute its last gesture changed, as the library sends the selection change after the
		/// gesture.
		/// </summary>
		private void GetSelectedItemAttributes()
		{
			// Unlike InitializeLineAndFill, the shared flags below are set whatever the selection,
			// and no branch returns early.
			if (pfs != null)
			{

				m_iLineType   = 0;
				m_iLineWeight = 0;
				m_iLineColor  = 0;
				m_iColorFill  = 0;
				m_iFilled     = 0;
				m_iOutline    = 0;

				m_bDrawItemsSelected = pfs.GetObjectTypeSelected(1);
				m_bStreamsSelected   = pfs.GetObjectTypeSelected(4);
				
				// The weight is shifted to zero-based exactly as in InitializeLineAndFill, so both
				// readers leave the same values in the shared fields.
				if (m_bDrawItemsSelected && !m_bStreamsSelected)
				{
					pfs.GetSelectedDrawAttributes(ref m_iLineColor, ref m_iColorFill, ref m_iOutline, ref m_iFilled, ref m_iLineType, ref m_iLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineWeight = m_iLineWeight > 0? m_iLineWeight-1 : m_iLineWeight;				
				}
				if (!m_bDrawItemsSelected && m_bStreamsSelected)
				{
					pfs.GetSelectedStreamAttributes(ref m_iUseDefault, ref m_iLineColor, ref m_iLineType, ref m_iLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineWeight = m_iLineWeight > 0 ? m_iLineWeight - 1 : m_iLineWeight;				
				}

				// Disagreeing line attributes of draw items and streams become -1, the same rule
				// as in InitializeLineAndFill.
				if (m_bDrawItemsSelected && m_bStreamsSelected)
				{
					int iStreamColor = 0;
					int iStreamLineType = 0;
					int iStreamLineWeight = 0;

					pfs.GetSelectedDrawAttributes(ref m_iLineColor, ref m_iColorFill, ref m_iOutline, ref m_iFilled, ref m_iLineType, ref m_iLineWeight);
					pfs.GetSelectedStreamAttributes(ref m_iUseDefault, ref iStreamColor, ref iStreamLineType, ref iStreamLineWeight);

					//align Draw Item line wdith with the one in CUI
					m_iLineColor = (iStreamColor == m_iLineColor) ? (m_iLineColor) : (-1);
					m_iLineType = (iStreamLineType == m_iLineType) ? (m_iLineType) : (-1);
					m_iLineWeight = (iStreamLineWeight == m_iLineWeight) ? (m_iLineWeight - 1) : (-1);
				}
				
				// With nothing selected, the fields take the drawing's current indices. The weight
				// is stored here without the minus-one shift.
				if (m_bDrawItemsSelected == false && m_bStreamsSelected == false)
				{
					m_iLineWeight = pfs.GetLineWeightCurIndex();
					m_iLineType = pfs.GetLineTypeCurIndex();
					m_iLineColor = pfs.GetColorCurIndex();
				}

				LineUseDefault = m_bStreamsSelected;
				LineOutline = m_bDrawItemsSelected;
				// The fill menu is enabled only when draw items are selected and their fill state
				// is not the no-selection value.
				FillMenuActive = m_bDrawItemsSelected && m_iFilled != (int)AW_FILL_BACK_CONDITION.AW_FILLSELECT_NOSELECTED;
				LineMenuActive = m_bDrawItemsSelected || m_bStreamsSelected;
				LineUseDefaultChecked = (m_iUseDefault == (int)AW_BOOL.AW_TRUE);

				MTLine.Tag = m_iLineColor;
				// Here only m_iFilled == 1 shows the fill colour. Any other value, 2 included,
				// shows -1, which differs from the > 0 test in InitializeLineAndFill.
				MTFill.Tag = (m_iFilled == 1) ? (m_iColorFill) : (-1);

				// The attribute record decides what the menus finally show, and it can overwrite
				// the tags set just above.
				ATVInterfacesVB.ATVProp propAttribute = pfs.GetSelectedObjAttributes();
				if ((propAttribute.AType == (int)ATVInterfacesVB.ApwnDrawResultTypes.adrtMultipleDrawItems)
					|| (propAttribute.AType == (int)ATVInterfacesVB.ApwnDrawResultTypes.adrtMultipleStreamTypes))
				{
					// Multiple selections carry no single attribute to show, so the indicators are cleared.
					MTLine.Tag = null;
					MTWeight.Tag = null;
					MTFill.Tag = null;
				}
				else if (propAttribute.AType != (int)ATVInterfacesVB.ApwnDrawResultTypes.adrtNoSelection)
				{
					// A single selection passes its attribute record with the tag "Selected". A
					// record reporting no selection leaves the tags as set above.
					Attribu2InfAtrribute(propAttribute, "Selected", propAttribute.AAttribute);
				}
			}

		}

		//========================Event Processing==========================================

		public int LineColor
		{
			get { return m_iLineColor; }
		}

		/// <summary>
		/// Each of these four methods refreshes one shared field from the drawing's current index
		/// and does nothing while pfs is null.
		/// </summary>
		private void UpdateLineType() {
			if (pfs != null) {
				m_iLineType = pfs.GetLineTypeCurIndex();
			}
		}

		private void UpdateLineWeight() {
			if (pfs != null) {
				// The current weight index is shifted down by one to match the zero-based weights
				// that the selection readers store.
				m_iLineWeight = pfs.GetLineWeightCurIndex() - 1;
			}
		}

		private void UpdateLineColor() {
			if (pfs != null) {
				m_iLineColor = pfs.GetColorCurIndex();
			}
		}

		private void UpdateColorFill() {
			if (pfs != null) {
				m_iColorFill = pfs.GetColorFillCurIndex();
			}
		}

		#endregion
		#region PFS Event Handler

		#region Rotate Right
		public ICommand PFSRotateCommand
		{
			get
			{
				// The command is created on first access and reused afterwards, so bindings always
				// see the same instance.
				if (_pfsRotateCommand == null)
					_pfsRotateCommand = new DelegateCommand<object>(ExecutePFSRotateCommand, CanExecutePFSRotateCommand);
				return _pfsRotateCommand;
			}
		}
		private void ExecutePFSRotateCommand(object parameter)
		{
			if (pfs != null)
				pfs.SetRotateRight();

		}
		private bool CanExecutePFSRotateCommand(object arg)
		{
			// The command is enabled only when the drawing reports the Rotate Right menu item as
			// available. The state written into sState is discarded. Without pfs, the command is
			// disabled.
			if (pfs != null)
			{
				short sState = 0;
				return pfs.CheckMenuItem(ID_PFS_ROTATERIGHT, ref sState);
			}

			return false;
		}
		#endregion
		#region FlipX
		public ICommand PFSFLIPXCommand
		{
			get
			{
				if (_pfsFLIPXCommand == null)
					_pfsFLIPXCommand = new DelegateCommand<object>(ExecutePFSFLIPXCommand, CanExecutePFSFLIPXCommand);
				return _pfsFLIPXCommand;
			}
		}
		private void ExecutePFSFLIPXCommand(object parameter)
		{
			if (pfs != null)
				pfs.SetFLIPX();

		}
		private bool CanExecutePFSFLIPXCommand(object arg)
		{
			// The command is enabled only if pfs reports the FlipX item as available, the same
			// pattern as rotate.
			if (pfs != null)
			{
				short sState = 0;
				return pfs.CheckMenuItem(ID_PFS_FLIPX, ref sState);
			}

			return false;
		}
		#endregion
		#region FlipY
		public ICommand PFSFLIPYCommand
		{
			get
			{
				if (_pfsFLIPYCommand == null)
					_pfsFLIPYCommand = new DelegateCommand<object>(ExecutePFSFLIPYCommand, CanExecutePFSFLIPYCommand);
				return _pfsFLIPYCommand;
			}
		}
		private void ExecutePFSFLIPYCommand(object parameter)
		{
			if (pfs != null)
				pfs.SetFLIPY();

		}
		private bool CanExecutePFSFLIPYCommand(object arg)
		{
			// The command is enabled only if pfs reports the FlipY item as available.
			if (pfs != null)
			{
				short sState = 0;
				return pfs.CheckMenuItem(ID_PFS_FLIPY, ref sState);
			}

			return false;
		}
		#endregion

		#region Show Scaler

		public bool IsEnableDisplayAids
		{
			get
			{
				return (bool)GetValue(IsEnableDisplayAidsProperty);
			}
			set
			{
				SetValue(IsEnableDisplayAidsProperty, value);
			}
		}

		public bool IsShowScaler
		{
			get
			{
				return (bool)GetValue(IsShowScalerProperty);
			}
			set
			{
				SetValue(IsShowScalerProperty, value);
			}
		}

		public ICommand ShowScalerCommand
		{
			get
			{
				if (_showScalerCommand == null)
					_showScalerCommand = new DelegateCommand<object>(ExecuteShowScalerCommand, CanExecuteShowScalerCommand);
				return _showScalerCommand;
			}
		}

		protected virtual void ExecuteShowScalerCommand(object arg)
		{
			CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
			if (cxsCase != null)
			{
				// Math.Abs(x - 1) swaps 0 and 1: stored 0 becomes 1 and 1 becomes 0. A stored 2
				// would become 1. The ribbon state is not set here; it comes back through
				// UpdateDisplayAidsRibbonGroup.
				int isShowScaler = (int)cxsCase.BatchGet(@"Top.appModelV8.Settings.scale", "value");
				isShowScaler = Math.Abs(isShowScaler - 1);
				cxsCase.BatchSet(@"Top.appModelV8.Settings.scale", "value", isShowScaler );
				cxsCase = null;
			}
		}

		private bool CanExecuteShowScalerCommand(object arg)
		{
			return true;
		}

		#endregion
		#region Snap To Grid

		public bool IsSnapToGrid
		{
			get
			{
				return (bool)GetValue(IsSnapToGridProperty);
			}
			set
			{
				SetValue(IsSnapToGridProperty, value);
			}
		}

		public ICommand SnapCommand
		{
			get
			{
				if (_snapCommand == null)
					_snapCommand = new DelegateCommand<object>(ExecuteSnapCommand, CanExecuteSnapCommand);
				return _snapCommand;
			}
		}

		protected virtual void ExecuteSnapCommand(object arg)
		{
			CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
			if (cxsCase != null)
			{
				// The grid setting holds both display aids: 1 means grid shown, 2 means snap on,
				// and 3 means both. Snap toggles the snap part and keeps the grid part, so 0→2,
				// 1→3, 2→0 and 3→1. Any other stored value falls through to 0.
				int gridSnap = (int)cxsCase.BatchGet(@"Top.appModelV8.Settings.grid", "value");
				int gridSnapNew = 0;
				switch (gridSnap)
				{
					case 0:
						{
							gridSnapNew = 2;
							break;
						}
					case 1:
						{
							gridSnapNew = 3;
							break;
						}
					case 2:
						{
							gridSnapNew = 0;
							break;
						}
					case 3:
						{
							gridSnapNew = 1;
							break;
						}
				}
				cxsCase.BatchSet(@"Top.appModelV8.Settings.grid", "value", gridSnapNew);

				cxsCase = null;
			}
		}

		private bool CanExecuteSnapCommand(object arg)
		{
			return true;
		}

		#endregion
		#region Grid

		public bool IsGrid
		{
			get
			{
				return (bool)GetValue(IsGridProperty);
			}
			set
			{
				SetValue(IsGridProperty, value);
			}
		}

		public ICommand GridCommand
		{
			get
			{
				if (_gridCommand == null)
					_gridCommand = new DelegateCommand<object>(ExecuteGridCommand, CanExecuteGridCommand);
				return _gridCommand;
			}
		}

		protected virtual void ExecuteGridCommand(object arg)
		{
			CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
			if (cxsCase != null)
			{
				// Grid toggles the grid part and keeps the snap part, so 0→1, 1→0, 2→3 and 3→2.
				// Any other stored value becomes 0.
				int gridSnap = (int)cxsCase.BatchGet(@"Top.appModelV8.Settings.grid", "value");
				int gridSnapNew = 0;
				switch (gridSnap)
				{
					case 0:
						{
							gridSnapNew = 1;
							break;
						}
					case 1:
						{
							gridSnapNew = 0;
							break;
						}
					case 2:
						{
							gridSnapNew = 3;
							break;
						}
					case 3:
						{
							gridSnapNew = 2;
							break;
						}
				}
				cxsCase.BatchSet(@"Top.appModelV8.Settings.grid", "value", gridSnapNew);

				// The grid is checked with the current menu size only when it is switched on, that
				// is, when the new value is 1 or 3. An index of -1, meaning no size matches, skips
				// the call.
				if (gridSnapNew == 1 || gridSnapNew == 3)
				{
					if (pfs != null && GridMenuSelectedIndex != -1)
						pfs.VerifyGrid((float)m_colGridSize[GridMenuSelectedIndex], true);
				}

				cxsCase = null;
			}
		}

		private bool CanExecuteGridCommand(object arg)
		{
			return true;
		}

		/// <summary>
		/// Pulls the grid, snap, scale and resolution settings into the ribbon's dependency
		/// properties. Values that cannot be converted count as 0.
		/// </summary>
		private void UpdateDisplayAidsRibbonGroup()
		{

			// update the display aids group from CxsCase
			m_bGridResolutionChangedFromOptionDialog = true;
			CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
			if (cxsCase != null)
			{
				int isGridAndSnap = CxsConverter.ValueToInt32(cxsCase.BatchGet(@"Top.appModelV8.Settings.grid", "value")) ?? 0;
				int isShowScaler = CxsConverter.ValueToInt32(cxsCase.BatchGet(@"Top.appModelV8.Settings.scale", "value")) ?? 0;
				int gridIndex = -1;
				double iGridResolution = CxsConverter.ValueToDouble(cxsCase.BatchGet(@"Top.appModelV8.Settings.gridresolution", "value")) ?? 0.0;

				bool bIsGridOld = this.IsGrid;
				int iGridMenuSelectedIndexOld = this.GridMenuSelectedIndex;
				
				// A resolution that is not in m_colGridSize gives -1, and every VerifyGrid call in
				// this file is skipped for -1.
				gridIndex = m_colGridSize.IndexOf(iGridResolution);

				// For example, a stored grid value of 3 sets both IsGrid and IsSnapToGrid, while 2
				// sets only IsSnapToGrid.
				IsGrid = isGridAndSnap == 1 || isGridAndSnap == 3 ? true : false;
				IsSnapToGrid = isGridAndSnap == 2 || isGridAndSnap == 3;
				IsShowScaler = isShowScaler == 1;
				GridMenuSelectedIndex = gridIndex;

				// The grid is re-checked only when grid visibility or the selected size actually
				// changed, the grid is now shown, and this control is the active screen.
				if (IsGrid != bIsGridOld || iGridMenuSelectedIndexOld != GridMenuSelectedIndex)
				{
					if (IsGrid)
					{
						if (pfs != null)
						{
							if (IsActiveScreen() && GridMenuSelectedIndex != -1)
							{
								pfs.VerifyGrid((float)m_colGridSize[GridMenuSelectedIndex], true);
							}
						}
					}
				}
				cxsCase = null;
			}
			// The flag is cleared on every return path, because nothing between set and clear
			// returns early.
			m_bGridResolutionChangedFromOptionDialog = false;
		}

		protected void OnGridResolutionChangedEvent(GridSettingsChangedEventArgs e)
		{
			// UpdateDisplayAidsRibbonGroup sets and clears the same flag itself, so the flag is
			// already false before the last line runs.
			m_bGridResolutionChangedFromOptionDialog = true;
			this.UpdateDisplayAidsRibbonGroup();
			m_bGridResolutionChangedFromOptionDialog = false;
		}

		public ICommand OpenStreamGroupsCommand
		{
			get
			{
				if (_openStreamGroupsCommand == null)
					_openStreamGroupsCommand = new DelegateCommand<object>(ExecuteOpenStreamGroupsCommand, CanExecuteOpenStreamGroupsCommand);
				return _openStreamGroupsCommand;
			}
		}
		/// <summary>
		/// Opens the stream groups browser inside the navigator group that is currently selected,
		/// reusing an open screen rather than creating a second one. Nothing happens when there is
		/// no document, shell window or selected group.
		/// </summary>
		private void ExecuteOpenStreamGroupsCommand(object arg)
		{
			if (ActiveDocument != null)
			{
				IShellApplication app = ActiveDocument.Application as IShellApplication;
				if (app != null)
				{					
					ValvoTecWindow shellWindow = app.ActiveWindow as ValvoTecWindow;
					if (shellWindow != null && shellWindow.NavigatorBar != null && shellWindow.NavigatorBar.SelectedGroup != null)
					{
						// The target key joins the two resource strings with a dot, giving
						// "<BrowserSetup>.<BrowserStreamGroups>".
						shellWindow.NavigateTo(shellWindow.NavigatorBar.SelectedGroup.Key, string.Format("{0}.{1}", ApwnResources.BrowserSetup, ApwnResources.BrowserStreamGroups),
							new ShowScreenOptions() { ReuseExisting = ShowScreenReuseOptions.ReuseExisting });
					}
				}
			}
		}

		private bool CanExecuteOpenStreamGroupsCommand(object arg)
		{
			return true;
		}

		/// <summary>
		/// The button is visible only when the navigator's selected group is the simulation group,
		/// and collapsed in every other case, including a missing document or window.
		/// </summary>
		public Visibility OpenStreamGroupsButtonVisibility
		{
			get
			{
				if (ActiveDocument != null)
				{
					IShellApplication app = ActiveDocument.Application as IShellApplication;
					if (app != null)
					{
						ValvoTecWindow shellWindow = app.ActiveWindow as ValvoTecWindow;
						if (shellWindow != null && shellWindow.NavigatorBar != null && shellWindow.NavigatorBar.SelectedGroup != null &&
							shellWindow.NavigatorBar.SelectedGroup.Key == NavigationGroupKeys.SimulationGroup)
						{
							return Visibility.Visible;
						}
					}
				}
				return Visibility.Collapsed;
			}
		}
		#endregion
		#region ContextMenu
		private void OnPFSContextMenuShowEvent(PFSContextMenuShowEventArgs e)
		{
			// Only the active screen takes keyboard focus when the flowsheet opens its context
			// menu.
			if (IsActiveScreen())
				this.Focus();
		}
		private void OnPFSContextMenuClosedEvent(PFSContextMenuClosedEventArgs e)
		{

		}
		/// <summary>
		/// Passes the click that closed the context menu on to the drawing as a button-down at the
		/// same coordinates. "MouseLeftButton" maps to index 0, and any other button string maps to
		/// 1.
		/// </summary>
		private void OnPFSContextMenuClosedPositionEvent(PFSContextMenuClosedPositionEventArgs e)
		{
			if (IsActiveScreen())
			{
				if (pfs != null)
				{
					int iMouseKIndex = 0;
					if (e.MouseButtonType == "MouseLeftButton")
					{
						iMouseKIndex = 0;
					}
					else
					{
						iMouseKIndex = 1;
					}
					pfs.PfsLButtonDown(e.X, e.Y, iMouseKIndex);
				}
			}
		}
		#endregion

		#region Flowsheet Option

		private void OnFlowsheetOptionChangedEvent(FlowsheetOptionChangedEventArgs e)
		{
			if (IsActiveScreen())
			{
				if (pfs != null)
				{
					// A changed flowsheet option ends any pending insert on the active screen.
					pfs.CancelInsertMode();
				}
			}
		}

		#endregion

		#region Navigate Tree Node Activate Deactivate
		private void OnNavigateTreeNodeActivateOrDeactivateEvent(NavigateTreeNodeActivateOrDeactivateEventArgs e)
		{
			// Decides whether this flowsheet cares about the activated or deactivated node. If
			// both subjects are empty, it notifies.
			bool bNotifyFlowSheetNode = false;
			// check flowsheet level is the same or not 
			if (string.IsNullOrEmpty(this.FlowsheetSubject) && string.IsNullOrEmpty(e.NodeFlowsheetSubject))
			{
				bNotifyFlowSheetNode = true;              
			}
			if (!string.IsNullOrEmpty(this.FlowsheetSubject))
			{
				// If this flowsheet has a subject, only an equal node subject sets the flag here.
				bNotifyFlowSheetNode = ((this.FlowsheetSubject.CompareTo(e.NodeFlowsheetSubject) == 0) ? (true) : (false));
			}
			if (bNotifyFlowSheetNode)
			{
				this.NotifyFlowsheetWhenNodeActiveOrDeactive();
			}
			else
			{
				// Without a match, it still notifies when this flowsheet has no subject, or when
				// one subject is a prefix of the other. For example, "A.B" and node "A" notify,
				// while "A.B" and "C" do not.
				if ((string.IsNullOrEmpty(this.FlowsheetSubject)) || this.FlowsheetSubject.StartsWith(e.NodeFlowsheetSubject) || e.NodeFlowsheetSubject.StartsWith(this.FlowsheetSubject))
				{
					this.NotifyFlowsheetWhenNodeActiveOrDeactive();
				}
			}
		}
		#endregion

		#region Custom Properties Changes Event 
		private void OnFlowsheetCustomPropSetChangedEvent(FlowsheetCustomPropSetChangedEventArgs args)
		{
			if (this.pfs != null)
			{
				// Asks the drawing to re-check disabled objects after custom property sets change.
				// The event id is cast to long for the call.
				this.pfs.OnViewUpdate((long)PFS_OBJECT_EVENTS.PFS_RECHECK_DISABLED, null);
			}
		}

		#endregion
		#region Selection Mode
		public bool IsSelectMode
		{
			get
			{
				return (bool)GetValue(IsSelectModeProperty);
			}
			set
			{
				SetValue(IsSelectModeProperty, value);
			}
		}

		public ICommand SelectModeCommand
		{
			get
			{
				if (_selectModeCommand == null)
					_selectModeCommand = new DelegateCommand<object>(ExecuteSelectModeCommand, CanExecuteSelectModeCommand);
				return _selectModeCommand;
			}
		}

		private void ExecuteSelectModeCommand(object arg)
		{
			// The first press only switches the mode flag on. Only a press while select mode is
			// already on calls the drawing's SetSelectMode.
			if (IsSelectMode)
			{
				if (pfs != null)
					pfs.SetSelectMode();
			}
			else
			{
				IsSelectMode = true;
			}
		}

		private bool CanExecuteSelectModeCommand(object arg)
		{
			return true;
		}

		#endregion

		#region Grid Setup

		public int GridMenuSelectedIndex
		{
			get
			{
				return (int)GetValue(GridMenuSelectedIndexProperty);
			}
			set
			{
				SetValue(GridMenuSelectedIndexProperty, value);
			}
		}
		/// <summary>
		/// Runs for every dependency property change. Only user changes to GridMenuSelectedIndex,
		/// not those made by UpdateDisplayAidsRibbonGroup, store the new resolution in the case and
		/// re-check the grid.
		/// </summary>
		protected override void  OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
 			DependencyProperty dp = e.Property;
			if (dp.Name == "GridMenuSelectedIndex" && !m_bGridResolutionChangedFromOptionDialog)
			{
				CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
				if (cxsCase != null)
				{
					double iGridResolution = 0d;
					// Index -1 writes nothing, which leaves the stored resolution as it was.
					if (GridMenuSelectedIndex != -1)
					{
						iGridResolution = m_colGridSize[GridMenuSelectedIndex];
						cxsCase.BatchSet(@"Top.appModelV8.Settings.gridresolution", "value", iGridResolution);
					}
					cxsCase = null;
				}
				if (IsActiveScreen())
				{
					if (pfs != null && GridMenuSelectedIndex != -1)
					{
						// This call passes false, while the grid toggle passes true with the same
						// size.
						pfs.VerifyGrid((float)m_colGridSize[GridMenuSelectedIndex], false);
					}
				}
			}

			// The dock status is refreshed on every property change, before the base class handles
			// the change.
			this.pfs_UpdateWindowDockStatus();
			base.OnPropertyChanged(e);
		}
		#endregion
		#region Control Specification
		public bool Temperature
		{
			get
			{
				return (bool)GetValue(TemperatureProperty);
			}
			set
			{
				SetValue(TemperatureProperty, value);
			}
		}

		public ICommand PFSSetTemperatureOptionCommand
		{
			get
			{
				if (_pfsSetTemperatureOptionCommand == null)
					_pfsSetTemperatureOptionCommand = new DelegateCommand<object>(ExecutePFSSetTemperatureOptionCommand, CanExecutePFSSetTemperatureOptionCommand);
				return _pfsSetTemperatureOptionCommand;
			}
		}
		private void ExecutePFSSetTemperatureOptionCommand(object parameter)
		{
			// The checkbox state is written to the global temperature setting as 1 or 0. This
			// handler uses the document's case, not the CxsCase resolved from the container.
			int iTempUnitFlag = 0;
			if (Temperature == true)
			{
				iTempUnitFlag = 1;
			}
			else
			{
				iTempUnitFlag = 0;
			}
			this.Document.Case.BatchSet(@"Top.appModelV8.Settings.globaltemp", "value", iTempUnitFlag);
		}
		private bool CanExecutePFSSetTemperatureOptionCommand(object arg)
		{
			return true;
		}
		public bool GlobalShowCalcError
		{
			get
			{
				return (bool)GetValue(GlobalShowCalcErrorProperty);
			}
			set
			{
				SetValue(GlobalShowCalcErrorProperty, value);
			}
		}

		public bool GlobalShowCalcWarning
		{
			get
			{
				return (bool)GetValue(GlobalShowCalcWarningProperty);
			}
			set
			{
				SetValue(GlobalShowCalcWarningProperty, value);
			}
		}

		public bool GlobalShowDisabled
		{
			get
			{
				return (bool)GetValue(GlobalShowDisabledProperty);
			}
			set
			{
				SetValue(GlobalShowDisabledProperty, value);
			}
		}

		public ICommand IPfsSetGlobalShowCalcErrorCommand
		{
			get
			{
				if (m_IPfsGlobalShowCalcErrorCommand == null)
					m_IPfsGlobalShowCalcErrorCommand = new DelegateCommand<object>(ExecutePfsSetGlobalShowCalcErrorCommand, CanExecutePFSSetGlobalShowCalcErrorCommand);
				return m_IPfsGlobalShowCalcErrorCommand;
			}
		}
		private void ExecutePfsSetGlobalShowCalcErrorCommand(object parameter)
		{
			// The flag is kept in m_iGlobalShowCalcError as 1 or 0 and also written to the case
			// setting.
			int iGlobalShowCalcError = 0;
			if (GlobalShowCalcError)
			{
				iGlobalShowCalcError = 1;
			}
			else
			{
				iGlobalShowCalcError = 0;
			}
			this.m_iGlobalShowCalcError = iGlobalShowCalcError;
            this.Document.Case.BatchSet(@"Top.appModelV8.Settings.globalshowcalcerror", "value", this.m_iGlobalShowCalcError); 
		}
		private bool CanExecutePFSSetGlobalShowCalcErrorCommand(object arg)
		{
			return true;
		}

		public ICommand IPfsSetShowGlobalCalcWarningCommand
		{
			get
			{
				if (m_IPfsGlobalShowCalcWarningCommand == null)
					m_IPfsGlobalShowCalcWarningCommand = new DelegateCommand<object>(ExecutePfsSetGlobalShowCalcWarningCommand, CanExecutePFSSetGlobalShowCalcWarningCommand);
				return m_IPfsGlobalShowCalcWarningCommand;
			}
		}
		private void ExecutePfsSetGlobalShowCalcWarningCommand(object parameter)
		{
			// The flag is mirrored into m_iGlobalShowCalcWarning as 1 or 0 before the case setting
			// is written.
			int iGlobalShowCalcWarning = 0;
			if (GlobalShowCalcWarning)
			{
				iGlobalShowCalcWarning = 1;
			}
			else
			{
				iGlobalShowCalcWarning = 0;
			}

			this.m_iGlobalShowCalcWarning = iGlobalShowCalcWarning;
            this.Document.Case.BatchSet(@"Top.appModelV8.Settings.globalshowcalcwarning", "value", this.m_iGlobalShowCalcWarning); 
		}
		private bool CanExecutePFSSetGlobalShowCalcWarningCommand(object arg)
		{
			return true;
		}

		public ICommand IPfsSetGlobalShowDisabledCommand
		{
			get
			{
				if (m_IPfsGlobalShowDisabledCommand == null)
					m_IPfsGlobalShowDisabledCommand = new DelegateCommand<object>(ExecutePfsSetGlobalShowDisabledCommand, CanExecutePFSSetGlobalShowDisabledCommand);
				return m_IPfsGlobalShowDisabledCommand;
			}
		}
		private void ExecutePfsSetGlobalShowDisabledCommand(object parameter)
		{
			// The flag is mirrored into m_iGlobalShowDisabled as 1 or 0, then written to the
			// globalshowdisabled setting.
			int iGlobalShowDisabled = 0;
			if (GlobalShowDisabled)
			{
				iGlobalShowDisabled = 1;
			}
			else
			{
				iGlobalShowDisabled = 0;
			}
			this.m_iGlobalShowDisabled = iGlobalShowDisabled;
            this.Document.Case.BatchSet(@"Top.appModelV8.Settings.globalshowdisabled", "value", this.m_iGlobalShowDisabled);
		}
		private bool CanExecutePFSSetGlobalShowDisabledCommand(object arg)
		{
			return true;
		}
	#endregion
		#endregion

	}
}
#endregion
