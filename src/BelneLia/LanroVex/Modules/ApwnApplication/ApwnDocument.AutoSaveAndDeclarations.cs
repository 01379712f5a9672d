/*
 * Handles document-level events, column analysis refreshes after deletions, and periodic autosave,
 * and declares the document's attached properties and enums. Data-grid cage events are passed to
 * HelperFuncs, and the result is copied back into the event args. Autosave runs through four
 * steps: updateAutoSave creates, retunes or disposes a System.Timers.Timer; its Elapsed handler
 * sets the autosaving flag and queues a status update and then AutoSave on the document
 * dispatcher; AutoSave pauses the timer while saving, then restores the earlier status.
 * savedStatusMessage, timeStartAutosave and autosaving carry state between these steps.
 */
using System;
using System.ComponentModel;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Localization;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.ColumnAnalysis.UserInterfaces.Contracts;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
	/// <summary>
	/// The Apwn Document implementation.
	/// </summary>
	public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
	{
		#region Plex event handlers

		private void OnGetPropertySIUnitsEvent(GetPropertySIUnitsEventArgs args)
		{
			// The presenter is resolved lazily and cached. If TryResolve yields null, resolution
			// is retried on the next event and args.Units is left unchanged.
			if(_streamGroupPresenter == null)
			{
				_streamGroupPresenter = UnityContainer.TryResolve<StreamGroupPresenter>();
			}

			if (_streamGroupPresenter != null)
			{
				args.Units = _streamGroupPresenter.GetPropertySIUnits(args.PropertyName);
			}
		}

		private void OnMaterialStreamDefaultLineStyleChangedEvent(BelneLia.LanroVex.Infrastructure.Events.MaterialStreamDefaultLineStyleChangedEventArgs args)
		{
			GothroughStreamGroupsAndSetStreamLineStyle();
		}

		private void OnSetDataGridCageEvent(BelneLia.LanroVex.Infrastructure.Events.SetDataGridCageEventArgs args)
		{
			bool isSucceed = HelperFuncs.SetDataGridCage(args.CageKey, args.Rows, args.Columns, args.HeaderHeight, args.RowsHeightArray, args.ColumnsWidthArray, args.ColumnsLabelArray, args.Contents, args.Align, args.Style);
			// The raiser reads Successful from the same args object to learn the outcome.
			args.Successful = isSucceed;
		}

		private void OnDisposeDataGridCageEvent(BelneLia.LanroVex.Infrastructure.Events.DisposeDataGridCageEventArgs args)
		{
			HelperFuncs.DisposeDataGridCage(args.CageKey);
		}

		private void OnSetupDataGridCageEvent(BelneLia.LanroVex.Infrastructure.Events.SetupDataGridCageEventArgs args)
		{
			HelperFuncs.SetupDataGridCage(args.CageKey);
		}

		#endregion

		#region Column Analysis Cache

		/// <summary>
		/// This method is used to update column analysis section level result after a section is deleted
		/// </summary>
		/// <param name="obj">Object Deleted args</param>
		private void UpdateCAColumnLevelResultWhenSectionDeleted(object obj)
		{
			const string SECTIONDATAPATH = "Column Internals";
			const string SECTIONOBJECT = "Subobjects.Sections";
			const string SECTIONSCONTENTOBJECT = ".Subobjects.Column Internals";

			if (obj is ObjectDeleteEventArgs)
			{
				ObjectDeleteEventArgs ObjectDeleteEventArgs = obj as ObjectDeleteEventArgs;
				IColumnAnalyzerModel caModel = UnityContainer.Resolve<IColumnAnalyzerModel>();

				if (caModel != null)
				{
					if(ObjectDeleteEventArgs.Name.Contains(SECTIONDATAPATH) && ObjectDeleteEventArgs.Name.Contains(SECTIONOBJECT))
					{
						var Section = ObjectDeleteEventArgs.Name;
						// Minus one drops the dot before the marker. For "B1.Subobjects.Column
						// Internals.CI1.Subobjects.Sections.S1" this gives the internals path
						// "B1.Subobjects.Column Internals.CI1", and the column path below becomes
						// "B1".
						int index = Section.IndexOf(SECTIONOBJECT) - 1;
						string ColumnInternalPath = (Section).Substring(0, index);

						// Only update when coloumn is registered
						int sectionDataIndex = ColumnInternalPath.IndexOf(SECTIONSCONTENTOBJECT);
						// When the internals marker is missing or sits at position zero, the
						// registration check is skipped and the update is still queued.
						if (sectionDataIndex > 0)
						{
							string ColumnPath = ColumnInternalPath.Substring(0, sectionDataIndex);
							if (!string.IsNullOrEmpty(ColumnPath))
							{
								if (!caModel.IsColumnRegistered(ColumnPath))
								{
									return;
								}
							}
						}

						// The update is queued on the current thread's dispatcher, so it runs
						// after this handler returns.
						Dispatcher.CurrentDispatcher.BeginInvoke(
							System.Windows.Threading.DispatcherPriority.Normal,
							(Action)(() =>
							{
								caModel.UpdateColumnInternalLevelResultData(ColumnInternalPath);// Update Internal Data
							}));
					}
					else if (caModel.IsColumnRegistered(ObjectDeleteEventArgs.Name))
					{
						caModel.RefreshHydraulicPlot(CADataType.CARefreshEnum.Section, ObjectDeleteEventArgs.Name, "", "");
					}
				}
			}
		}

		/// <summary>
		/// Redraws the column analysis hydraulic plots of the window once the simulation is
		/// reinitialised, as their results are gone.
		/// </summary>
		private void CAReinitializePlot(ValvoTec.ValvoTecWindow window)
		{
			IColumnAnalyzerModel caModel = window.Container.Resolve<IColumnAnalyzerModel>();
			if (caModel != null)
			{
				caModel.RefreshHydraulicPlot(CADataType.CARefreshEnum.Column, "", "", "");
			}
		}

		#endregion

		#region autosave
		internal void updateAutoSave(int autosaveOn, int autosaveInterval)
		{
            // Automation sessions never autosave.
            if (IsAutomation)
            {
                return;
            }

            // The four branches cover timer present or absent against autosaveOn of 1 or 0. Any
            // other autosaveOn value changes nothing.
            if (autosaveTimer == null && autosaveOn == 1)
			{
				autosaveTimer = new System.Timers.Timer (autosaveInterval * autosavebaseunit);
				autosaveTimer.AutoReset = true;
				autosaveTimer.Elapsed += autosaveTimer_Elapsed;
				autosaveTimer.Start ();
			}
			else if(autosaveTimer == null && autosaveOn == 0)
			{
				//nothing
			}
			else if(autosaveTimer != null && autosaveOn == 1)
			{
				autosaveTimer.Interval = autosaveInterval * autosavebaseunit;
				// Restarting makes the new interval count from now rather than from the last tick.
				resetAutosaveTimer ();
			}
			else if(autosaveTimer != null && autosaveOn == 0)
			{
				// Disposing and nulling the timer lets a later call with autosaveOn of 1 build a
				// fresh timer.
				autosaveTimer.Dispose ();
				autosaveTimer = null;
			}
		}
 
		private void resetAutosaveTimer()
		{
			if (autosaveTimer != null) {
				autosaveTimer.Stop (); 
				autosaveTimer.Start ();
			}
		}

		/// <summary>
		/// Elapsed fires on a thread-pool thread, so UI work is marshalled to _dispatcher. While
		/// autosaving is set, further ticks are ignored.
		/// </summary>
		private void autosaveTimer_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
		{
			if (!autosaving)
			{
				autosaving = true;

				// Both actions share Background priority and are queued in order, so the
				// "Autosaving" status is shown before AutoSave starts.
				_dispatcher.BeginInvoke( DispatcherPriority.Background,
					(Action)(() =>
						{
							var shell = (Application as IShellApplication).MainWindows.First() as ValvoTec.ValvoTecWindow;
							savedStatusMessage = "";
							if (shell != null)
							{
								// The current shell text is kept so restoreStatusAfterAutosave can
								// put it back.
								savedStatusMessage = shell.StatusText;
								shell.UpdateStatus();
							}
							this.UpdateStatus(ApwnResources.Autosaving);
							// This records when the status appeared, which sets the minimum
							// display time below.
							this.timeStartAutosave = DateTime.Now.Ticks;
						}));

				_dispatcher.BeginInvoke( DispatcherPriority.Background,
					(Action)(() =>
					{
                    	AutoSave();
					}));
			}
		}

		private void AutoSave()
		{
			// While a simulation runs, the save is skipped and the status restored. The timer
			// keeps running, so the next tick tries again.
			if(!IsSimNotRunning)
			{
				restoreStatusAfterAutosave();
				autosaving = false;
				return;
			}
			
            // A save happens when MMGRinqmod returns 1, or when it returns 0 and the document has
            // a file name.
            if (HelperFuncs.MMGRinqmod() == 1 || (HelperFuncs.MMGRinqmod() == 0 && !this.IsUntitled))
            {
            	// The timer is stopped so the time spent saving does not count toward the next
            	// interval.
            	autosaveTimer.Stop();
            	// All failures are swallowed so the timer is restarted and the flag cleared
            	// regardless.
            	try
            	{
                	_case.InvokeAction("Top.appModelV8.Custom Actions", "AutoSaveDocument", new object[] { Case.CaseFullFilePath });
            	}
            	catch (CxsException)
            	{
            	}
            	catch (COMException)
            	{
            	}
            	catch (Exception)
            	{
            	}
            	
            	long ticksNow = DateTime.Now.Ticks;
            	// Integer division keeps the "Autosaving" text up for at least about two seconds.
            	// At 1500 ms elapsed, 1500/1000 is 1, so restoration waits another 500 ms. At 2400
            	// ms the quotient is 2 and restoration happens at once.
            	if ((ticksNow-timeStartAutosave)/TimeSpan.TicksPerMillisecond/1000 < 2)
            	{
            		Task.Delay(2000 - (int)((ticksNow-timeStartAutosave)/TimeSpan.TicksPerMillisecond)).ContinueWith(_ =>
		            {
		                // The continuation runs off the UI thread, so restoration is posted back
		                // through the dispatcher.
		                _dispatcher.BeginInvoke(
		                    DispatcherPriority.Input,
		                    (Action)(() =>
		                    {
		                    	this.restoreStatusAfterAutosave();
		                    }));
		            });
            	}
            	else
            	{
            		this.restoreStatusAfterAutosave();
            	}
            	
            	autosaveTimer.Start();
            }
            // The flag is cleared whether or not a save ran, which re-enables the next tick.
            autosaving = false;
		}

		private void restoreStatusAfterAutosave()
		{
		    var shell = (Application as IShellApplication).MainWindows.First() as ValvoTec.ValvoTecWindow;
		    
		    // Restoration happens only while the shell still shows the autosave text, so a message
		    // posted during the save is not overwritten. An empty saved message restores nothing.
		    if (!String.IsNullOrEmpty(savedStatusMessage) && shell != null && shell.StatusText == ApwnResources.Autosaving)
		    {
				this.UpdateStatus(savedStatusMessage);

		    	shell.UpdateStatus();
		    }
		}

		#endregion

		#region Batch

		/// <summary>
		/// These attached flags default to false. The continuous flag below defaults to true and
		/// runs ContinueValueChanged when it changes.
		/// </summary>
		public static readonly DependencyProperty IsCurrentFlowsheetBatchProperty =
            DependencyProperty.RegisterAttached("IsCurrentFlowsheetBatch", typeof(bool), typeof(ApwnDocument),
            new PropertyMetadata(false));

		public static readonly DependencyProperty IsCurrentFlowsheetContinuousProperty =
			DependencyProperty.RegisterAttached("IsCurrentFlowsheetContinuous", typeof(bool), typeof(ApwnDocument),
				new PropertyMetadata(true, ContinueValueChanged));

		/// <summary>
		/// This flag is static, so every document shares it.
		/// </summary>
		private static bool _isCurrentFlowsheetContinuousChaged = false;
		#endregion
		
		#region INPUT_MODE

        public static readonly DependencyProperty Input_ModeProperty =
            DependencyProperty.RegisterAttached("Input_Mode", typeof(string), typeof(ApwnDocument),
            new PropertyMetadata(null, OnInput_ModePropertyChanged));

        #endregion


        #region EO RUN INFO

        public static readonly DependencyProperty IsEOModeProperty =
            DependencyProperty.RegisterAttached("IsEOMode", typeof(bool), typeof(ApwnDocument),
            new PropertyMetadata(false));

        private enum EoCombox
        {
            eoScope,
            eoRunMode,
            eoObjective1,
            eoObjective2,
        }

		public static readonly DependencyProperty IsEOModeExProperty =
			DependencyProperty.RegisterAttached("IsEOModeEx", typeof(bool), typeof(ApwnDocument),
			new PropertyMetadata(false));


		public static readonly DependencyProperty IsSimOverForEoProperty =
            DependencyProperty.RegisterAttached("IsSimOverForEo", typeof(bool), typeof(ApwnDocument),
            new PropertyMetadata(false));

        public static readonly DependencyProperty IsSimNotRunningProperty =
            DependencyProperty.RegisterAttached("IsSimNotRunning", typeof(bool), typeof(ApwnDocument),
            new PropertyMetadata(true, OnSimNotRunningChanged));

        #endregion


        #region OPERATION MODE

        public static readonly DependencyProperty IsNormalRunProperty =
            DependencyProperty.RegisterAttached("IsNormalRun", typeof(bool), typeof(ApwnDocument),
            new PropertyMetadata(true, OnIsNormalRunPropertyChanged));

        /// <summary>
        /// The 4-byte mapping is keyed by the application name and created or opened once per
        /// process when the type initializes. Processes using the same name share it.
        /// </summary>
        private static MemoryMappedFile memoryFile = MemoryMappedFile.CreateOrOpen(SystemEnvironment.ApplicationName, 4L);

        #endregion


        #region Document types

        private struct DocSaveAsType
        {
            public int FilterIndex;
            public string Ext;
        }

        private delegate void ECCallBackNew();

        public enum OpenType
        {
            /// <summary>
            /// Unknown is -1, and the known kinds number upward from 0.
            /// </summary>
            aftUnknown = -1,
            aftDocument = 0,
            aftArchive = 1,
            aftTemplate = 2,
            aftInput = 3,
            aftPro2Input = 4,
            aftModelLibrary = 5,
            aftIKCape = 6,
            aftSummary = 7,
            aftCompound = 8,
        }

        #endregion


        #region PostRunProcessing events

        public delegate void OnSimStarted(int rcode);

        public delegate void OnSimStoped();
        public delegate void OnSolutionRefresh();
        public delegate void OnShowStopPointManger();

        private enum PostRunProcessing
        {
            /// <summary>
            /// The values start at 1, so 0 matches no processing step.
            /// </summary>
            EconomicEvaluation = 1,
            EnergyAnalysis = 2,
            ColumnAnalysis = 3
        }

        /// <summary>
        /// This public static flag is shared by all documents and writable from outside the class.
        /// </summary>
        public static bool _bStillInReEvaluateCA = false;

        #endregion
    }
}
