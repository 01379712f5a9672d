/*
 * Loads the plot-related settings of the CxsCase resolved from the Unity container into option
 * wrappers, exposes them as bindable properties for a dialog, and writes the edited ones back. The
 * constructor reads every setting with BatchGet and fills fixed choice lists. Each property setter
 * calls SetValue(value, true) on its wrapper, sets the shared Changed flag and raises
 * PropertyChanged. The five font commands open a Windows Forms FontDialog and store the chosen
 * font as a string. SaveValues does nothing unless Changed is true; otherwise it writes back only
 * the options whose own changed flag is set, asks the document to update all forms, and clears
 * Changed.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class PlotsDialogViewModel : MMViewModel, optionChildViewModel
    {
        /// <summary>
        /// Dialog-wide dirty flag behind Changed; SaveValues returns at once while it is false.
        /// </summary>
        private bool m_changed;
        /// <summary>
        /// Choice lists built once in the constructor and returned as the same instances by
        /// GRIDSTYLES, LINESTYLES, PLOTTYPES and XSCALES; entry order is the order of the Add
        /// calls.
        /// </summary>
        private Collection<string> m_gridStyles_oplist;
        private Collection<string> m_lineStyles_oplist;
        private Collection<string> m_psdPlotTypes_oplist;
        private Collection<string> m_psdXScales_oplist;

        /// <summary>
        /// Start values here are placeholders only, because the constructor assigns each wrapper's
        /// value from the case.
        /// </summary>
        private StringOption m_titleFont = new StringOption(null);
        private StringOption m_axisLabelFont = new StringOption(null);
        private StringOption m_axisScaleFont = new StringOption(null);
        private StringOption m_annotationFont = new StringOption(null);
        private StringOption m_legendFont = new StringOption(null);
        private IntegerOption m_psdPlotType = new IntegerOption(0);
        private IntegerOption m_psdXScale = new IntegerOption(0);
        private IntegerOption m_lineStyle = new IntegerOption(0);
        private IntegerOption m_gridStyle = new IntegerOption(0);
        private IntegerOption m_lineSize = new IntegerOption(0);
        private IntegerOption m_showlegend = new IntegerOption(0);
        private IntegerOption m_showtimestamp = new IntegerOption(0);

        /// <summary>
        /// Created lazily by the matching Command property getter and reused afterwards.
        /// </summary>
        DelegateCommand<object> _commandTitleFont;
        DelegateCommand<object> _commandAxisLabelFont;
        DelegateCommand<object> _commandAxisScaleFont;
        DelegateCommand<object> _commandAnnotationFont;
        DelegateCommand<object> _commandLegendFont;

        /// <summary>
        /// Overwritten in the constructor from the loaded line style, so this default only matters
        /// before that point.
        /// </summary>
        private bool _isLineSizeEnabled = true;

        public PlotsDialogViewModel(IUnityContainer container)
        {
            this.UnityContainer = container;
            CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
            // The string casts accept null, but throw InvalidCastException if BatchGet returns a
            // non-string object.
            m_titleFont.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.plottitlefont", "value");
            m_axisLabelFont.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.plotlabelfont", "value");
            m_axisScaleFont.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.plotscalefont", "value");
            m_annotationFont.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.plottextfont", "value");
            m_legendFont.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.plotlegendfont", "value");
            // The (int) casts are unboxing casts; a null or non-int result throws, unlike the psd
            // settings below.
            m_gridStyle.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.gridstyle", "value");
            // Four grid choices in order: none, vertical, horizontal, mesh.
            m_gridStyles_oplist = new Collection<string>();
            m_gridStyles_oplist.Add(ApwDlgRes.NoGrid);
            m_gridStyles_oplist.Add(ApwDlgRes.Vertical);
            m_gridStyles_oplist.Add(ApwDlgRes.Horizontal);
            m_gridStyles_oplist.Add(ApwDlgRes.Mesh);
            m_lineStyle.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.linestyle", "value");
            m_lineStyles_oplist = new Collection<string>();
            m_lineStyles_oplist.Add(ApwDlgRes.Lines);
            m_lineStyles_oplist.Add(ApwDlgRes.Markers);
            m_lineStyles_oplist.Add(ApwDlgRes.LinesAndMarkers);
            // ValueToInt32 yields a nullable int, and GetValueOrDefault turns a missing value into
            // 0, the first plot type.
            m_psdPlotType.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.psdplottype", "value")).GetValueOrDefault();
            m_psdPlotTypes_oplist = new Collection<string>();
            m_psdPlotTypes_oplist.Add(ApwDlgRes.Mass_Fraction);
            m_psdPlotTypes_oplist.Add(ApwDlgRes.Cumulative_Mass_Fraction);
            m_psdPlotTypes_oplist.Add(ApwDlgRes.Mass_Density_Distribution);
            m_psdPlotTypes_oplist.Add(ApwDlgRes.RRSB);
            // Same conversion as the plot type, so a missing x-scale becomes 0, the first entry of
            // the two-item list.
            m_psdXScale.value = CxsConverter.ValueToInt32(cxsCase.BatchGet("Top.appModelV8.Settings.psdxscale", "value")).GetValueOrDefault();
            m_psdXScales_oplist = new Collection<string>();
            m_psdXScales_oplist.Add(ApwDlgRes.Linear);
            m_psdXScales_oplist.Add(ApwDlgRes.Log);
            m_lineSize.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.plotmarkersize", "value");
            m_showlegend.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.showlegend", "value");
            m_showtimestamp.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.plottimestamp", "value");
            // Mirrors the LINESTYLE setter rule: a loaded style of 0 disables the line size
            // control, while 1 or 2 enables it.
            if (LINESTYLE == 0)
            {
                IsLineSizeEnabled = false;
            }
            else
            {
                IsLineSizeEnabled = true;
            }
            // Marks the freshly loaded dialog as clean; the setter raises no notification for
            // false, so nothing fires here.
            Changed = false;
        }

        /// <summary>
        /// The first read creates the command and later reads return that same instance.
        /// </summary>
        public ICommand CommandTitleFont
        {
            get
            {
                if (_commandTitleFont == null)
                {
                    _commandTitleFont = new DelegateCommand<object>(ExecuteCommandTitleFont);
                }
                return _commandTitleFont;
            }
        }

        /// <summary>
        /// Preselects the dialog with the current TITLEFONT parsed by FontConverter, accepts any
        /// result except Cancel, and stores the chosen font back as a string through the property,
        /// so Changed and the notification follow; arg is ignored.
        /// </summary>
        private void ExecuteCommandTitleFont(Object arg)
        {
            FontDialog d = new System.Windows.Forms.FontDialog();
            d.Font = FontConverter.GetFont(TITLEFONT);
            // Effects such as colour and underline are hidden in the dialog.
            d.ShowEffects = false;
            d.AllowScriptChange = true;
            if (d.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                TITLEFONT = FontConverter.GetFontString(d.Font);
        }

        public ICommand CommandAxisLabelFont
        {
            get
            {
                if (_commandAxisLabelFont == null)
                {
                    _commandAxisLabelFont = new DelegateCommand<object>(ExecuteCommandAxisLabelFont);
                }
                return _commandAxisLabelFont;
            }
        }

        /// <summary>
        /// Same flow as the title font command, applied to AXISLABELFONT.
        /// </summary>
        private void ExecuteCommandAxisLabelFont(Object arg)
        {
            FontDialog d = new System.Windows.Forms.FontDialog();
            d.Font = FontConverter.GetFont(AXISLABELFONT);
            d.ShowEffects = false;
            d.AllowScriptChange = true;
            if (d.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                AXISLABELFONT = FontConverter.GetFontString(d.Font);
        }

        public ICommand CommandAxisScaleFont
        {
            get
            {
                if (_commandAxisScaleFont == null)
                {
                    _commandAxisScaleFont = new DelegateCommand<object>(ExecuteCommandAxisScaleFont);
                }
                return _commandAxisScaleFont;
            }
        }

        /// <summary>
        /// Same flow as the title font command, applied to AXISSCALEFONT.
        /// </summary>
        private void ExecuteCommandAxisScaleFont(Object arg)
        {
            FontDialog d = new System.Windows.Forms.FontDialog();
            d.Font = FontConverter.GetFont(AXISSCALEFONT);
            d.ShowEffects = false;
            d.AllowScriptChange = true;
            if (d.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                AXISSCALEFONT = FontConverter.GetFontString(d.Font);
        }

        public ICommand CommandAnnotationFont
        {
            get
            {
                if (_commandAnnotationFont == null)
                {
                    _commandAnnotationFont = new DelegateCommand<object>(ExecuteCommandAnnotationFont);
                }
                return _commandAnnotationFont;
            }
        }

        /// <summary>
        /// Same flow as the title font command, applied to ANNOTATIONFONT.
        /// </summary>
        private void ExecuteCommandAnnotationFont(Object arg)
        {
            FontDialog d = new System.Windows.Forms.FontDialog();
            d.Font = FontConverter.GetFont(ANNOTATIONFONT);
            d.ShowEffects = false;
            d.AllowScriptChange = true;
            if (d.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                ANNOTATIONFONT = FontConverter.GetFontString(d.Font);
        }

        public ICommand CommandLegendFont
        {
            get
            {
                if (_commandLegendFont == null)
                {
                    _commandLegendFont = new DelegateCommand<object>(ExecuteCommandLegendFont);
                }
                return _commandLegendFont;
            }
        }

        /// <summary>
        /// Same flow as the title font command, applied to LEGENDFONT.
        /// </summary>
        private void ExecuteCommandLegendFont(Object arg)
        {
            FontDialog d = new System.Windows.Forms.FontDialog();
            d.Font = FontConverter.GetFont(LEGENDFONT);
            d.ShowEffects = false;
            d.AllowScriptChange = true;
            if (d.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                LEGENDFONT = FontConverter.GetFontString(d.Font);
        }

        /// <summary>
        /// The setter does not compare old and new values, so assigning the current font still
        /// marks the dialog changed.
        /// </summary>
        public string TITLEFONT
        {
            get
            {
                return m_titleFont.value;
            }
            set
            {
                // SaveValues later checks this wrapper's changed flag to decide whether to write
                // the title font.
                m_titleFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("TITLEFONT");
            }
        }

        public string AXISLABELFONT
        {
            get
            {
                return m_axisLabelFont.value;
            }
            set
            {
                m_axisLabelFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("AXISLABELFONT");
            }
        }
        public string AXISSCALEFONT
        {
            get
            {
                return m_axisScaleFont.value;
            }
            set
            {
                m_axisScaleFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("AXISSCALEFONT");
            }
        }

        public string ANNOTATIONFONT
        {
            get
            {
                return m_annotationFont.value;
            }
            set
            {
                m_annotationFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("ANNOTATIONFONT");
            }
        }

        public string LEGENDFONT
        {
            get
            {
                return m_legendFont.value;
            }
            set
            {
                m_legendFont.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("LEGENDFONT");
            }
        }

        /// <summary>
        /// Display strings for the grid choices; GRIDSTYLE holds an int alongside them.
        /// </summary>
        public Collection<string> GRIDSTYLES
        {
            get
            {
                return m_gridStyles_oplist;
            }
        }

        public Collection<string> LINESTYLES
        {
            get
            {
                return m_lineStyles_oplist;
            }
        }

        /// <summary>
        /// Besides the usual store, flag and notify steps, the setter recomputes whether the line
        /// size can be edited.
        /// </summary>
        public int LINESTYLE
        {
            get
            {
                return m_lineStyle.value;
            }
            set
            {
                m_lineStyle.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("LINESTYLE");
                // For example, choosing 0 disables line size, and choosing 2 enables it again.
                if (value == 0)
                {
                    IsLineSizeEnabled = false;
                }
                else
                {
                    IsLineSizeEnabled = true;
                }
            }
        }

        public int GRIDSTYLE
        {
            get
            {
                return m_gridStyle.value;
            }
            set
            {
                m_gridStyle.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("GRIDSTYLE");
            }
        }
        /// <summary>
        /// Unlike the other setters, this one raises no PropertyChanged for LINESIZES itself; only
        /// the Changed notification fires.
        /// </summary>
        public int LINESIZES
            {
                get
                {
                    return m_lineSize.value;
                }
                set
                {
                    m_lineSize.SetValue(value, true);
                    Changed = true;
                }
		}

    /// <summary>
    /// An int switch stored in the case under showlegend.
    /// </summary>
    public int SHOWLEGEND
    {
        get
        {
            return m_showlegend.value;
        }
        set
        {
            m_showlegend.SetValue(value, true);
            Changed = true;
            OnPropertyChanged("SHOWLEGEND");
        }
    }

		/// <summary>
		/// An int switch stored in the case under plottimestamp.
		/// </summary>
		public int SHOWTIMESTAMP
	{
		get
        {
            return m_showtimestamp.value;
        }
        set
        {
            m_showtimestamp.SetValue(value, true);
            Changed = true;
            OnPropertyChanged("SHOWTIMESTAMP");
        }
    }

        /// <summary>
        /// PropertyChanged is raised only when the flag is set to true, so clearing it after a load
        /// or save is silent.
        /// </summary>
        public bool Changed
            {
                get
                {
                    return m_changed;
                }
                set
                {
                    m_changed = value;
                    if (m_changed)
                        OnPropertyChanged("Changed");
                }
        }

        /// <summary>
        /// Plot type display strings in order: mass fraction, cumulative mass fraction, mass
        /// density distribution, RRSB.
        /// </summary>
        public Collection<string> PLOTTYPES
        {
            get
            {
                return m_psdPlotTypes_oplist;
            }
        }

        /// <summary>
        /// Two entries, linear then log.
        /// </summary>
        public Collection<string> XSCALES
        {
            get
            {
                return m_psdXScales_oplist;
            }
        }

        /// <summary>
        /// Backed by the psdplottype setting, which was loaded with a default of 0.
        /// </summary>
        public int PLOTTYPE
        {
            get
            {
                return m_psdPlotType.value;
            }
            set
            {
                m_psdPlotType.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("PLOTTYPE");
            }
        }

        /// <summary>
        /// Backed by the psdxscale setting, which was loaded with a default of 0.
        /// </summary>
        public int XSCALE
        {
            get
            {
                return m_psdXScale.value;
            }
            set
            {
                m_psdXScale.SetValue(value, true);
                Changed = true;
                OnPropertyChanged("XSCALE");
            }
        }

        /// <summary>
        /// Evaluated on every read: Collapsed when SystemEnvironment.IsAspenProperties is true,
        /// Visible otherwise.
        /// </summary>
        public Visibility IsLanroVex
        {
            get
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// Only the constructor and the LINESTYLE setter assign this, and each assignment raises a
        /// notification even when the value is unchanged.
        /// </summary>
        public bool IsLineSizeEnabled
        {
            get { return _isLineSizeEnabled; }
            private set
            {
                _isLineSizeEnabled = value;
                this.OnPropertyChanged("IsLineSizeEnabled");
            }
        }

        /// <summary>
        /// A fixed help file name that callers of this view model can read.
        /// </summary>
        public string HelpFile
        {
            get
            {
                return @"userguide1.chm";
            }
        }

        /// <summary>
        /// Persists the edited options back to the case and then refreshes the open forms.
        /// </summary>
        public void SaveValues()
        {
            // Skips all writes and the form refresh when no setter has run since the last load or
            // save.
            if (!Changed)
                return;
            // Resolved again here rather than stored, so the case current in the container at save
            // time receives the values.
            CxsCase cxsCase = this.UnityContainer.Resolve<CxsCase>();
            // Each setting is written only when its own wrapper reports a change, so untouched
            // settings are not rewritten.
            if (m_titleFont.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plottitlefont", "value", m_titleFont.GetValue());
            }
            if (m_axisLabelFont.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plotlabelfont", "value", m_axisLabelFont.GetValue());
            }
            if (m_axisScaleFont.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plotscalefont", "value", m_axisScaleFont.GetValue());
            }
            if (m_annotationFont.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plottextfont", "value", m_annotationFont.GetValue());
            }
            if (m_legendFont.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plotlegendfont", "value", m_legendFont.GetValue());
            }
            // The int settings are written with the same per-option check as the fonts.
            if (m_gridStyle.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.gridstyle", "value", m_gridStyle.GetValue());
            }
            if (m_lineStyle.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.linestyle", "value", m_lineStyle.GetValue());
            }
            if (m_lineSize.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plotmarkersize", "value", m_lineSize.GetValue());
            }
            if (m_showlegend.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.showlegend", "value", m_showlegend.GetValue());
            }
            if (m_showtimestamp.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.plottimestamp", "value", m_showtimestamp.GetValue());
            }
            // The psd settings come last, but each BatchSet is separate, so the order of writes
            // has no shared dependency in this method.
            if (m_psdPlotType.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.psdplottype", "value", m_psdPlotType.GetValue());
            }
            if (m_psdXScale.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.psdxscale", "value", m_psdXScale.GetValue());
            }
            // After all writes, the document is asked to update every form, with this view model
            // passed as the second argument.
            IApwnDocument document = this.UnityContainer.Resolve<IApwnDocument>();
            if (document != null)
            {
                (document as Modules.ApwnApplication.ApwnDocument).UpdateAllForms(new BelneLia.LanroVex.MMControls.CompositeEvents.UpdateAllEventArgs(), this);
            }
            // Clears the dialog flag so that a second SaveValues call without new edits does
            // nothing.
            Changed = false;
        }
    }
}
