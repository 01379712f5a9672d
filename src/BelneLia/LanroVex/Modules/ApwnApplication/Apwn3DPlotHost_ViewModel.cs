using System.ComponentModel;
using System;
using System.Collections;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.Plotting;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
	/// <summary>
	/// View model of the 3D plot host
	/// </summary>
	public class Apwn3DPlotHost_ViewModel : MMViewModel
	{
		/// <summary>
		/// Empty constructor. The only behaviour of this view model in this class comes from
		/// MMViewModel.
		/// </summary>
		public Apwn3DPlotHost_ViewModel()
		{
		}
	}

	/// <summary>
	/// This class wraps properties related to the ScreenSubject
	/// </summary>
	public class Apwn3DPlotScreenSubject : BelneLia.Visualisation.CommonShell.ScreenSubject
	{
		/// <summary>
		/// Hidden tells designer serializers to skip this property, so the display-plot arguments
		/// are not written out with the other values. UserModified, LivePlot, Orphan and
		/// LivePlotSupport are nullable, so readers must handle null separately from false.
		/// PlotData and AdditionalPlots are untyped ArrayLists, so element types are checked only
		/// at runtime by whoever casts them.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BelneLia.LanroVex.MMControls.CompositeEvents.DisplayPlotEventArgs DisplayPlotArgs { get; set; }

		/// <summary>
		/// CurrentnodeType
		/// </summary>
		public string CurrentnodeType { get; set; }

		/// <summary>
		/// CurrentNodeName
		/// </summary>
		public string CurrentNodeName { get; set; }

		/// <summary>
		/// XVarPath
		/// </summary>
		public string XVarPath { get; set; }

		/// <summary>
		/// YVarPath
		/// </summary>
		public string YVarPath { get; set; }

		/// <summary>
		/// VarPaths
		/// </summary>
		public string VarPaths { get; set; }

		/// <summary>
		/// Plot3DAxisNamesNU
		/// </summary>
		public string Plot3DAxisNamesNU { get; set; }

		/// <summary>
		/// Key
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// PlotID
		/// </summary>
		public string PlotID { get; set; }

		/// <summary>
		/// Plot3DAxisNames
		/// </summary>
		public string Plot3DAxisNames { get; set; }

		/// <summary>
		/// PersistXML
		/// </summary>
		public string PersistXML { get; set; }		

		/// <summary>
		/// PersistRibbonState
		/// </summary>
		public string PersistRibbonState { get; set; }

		/// <summary>
		/// PlotData
		/// </summary>
		public ArrayList PlotData { get; set; }


		/// <summary>
		/// UserModified
		/// </summary>
		public Nullable<bool> UserModified { get; set; }

		/// <summary>
		/// PlotPath
		/// </summary>
		public string PlotPath { get; set; }

		/// <summary>
		/// LivePlot
		/// </summary>
		public Nullable<bool> LivePlot { get; set; }

		/// <summary>
		/// Orphan
		/// </summary>
		public Nullable<bool> Orphan { get; set; }

		/// <summary>
		/// LivePlotSupport
		/// </summary>
		public Nullable<bool> LivePlotSupport { get; set; }

		/// <summary>
		/// AdditionalPlots
		/// </summary>
		public ArrayList AdditionalPlots { get; set; }

		/// <summary>
		/// AHPlot
		/// </summary>
		public IAdhocPlot AHPlot { get; set; }

		/// <summary>
		/// ADSPlot
		/// </summary>
		public bool ADSPlot { get; set; }

		/// <summary>
		/// ADSRowIndexer
		/// </summary>
		public string ADSRowIndexer { get; set; }
	}
}
