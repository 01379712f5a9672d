/*
 * Dialog that edits the fonts of a plot's title, legend, axis titles and axis numbers in a
 * four-row grid and writes them back to the plot's attributes. The constructor builds the grid's
 * columns, and assigning PlotControl afterwards fills the rows from the plot, one
 * FontsDialogGridDataItem per row. Cell edits set a flag that enables Update, which copies the
 * rows back, applies each axis row to both X and Y axes, and closes. Column-header context menus
 * add bulk commands that set one property on every row at once.
 */
using BelneLia.LanroVex.MMControls.Plotting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.Engineering.GridControls.Bindings;
using BelneLia.Engineering.GridControls;
using BelneLia.LanroVex.Localization;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    /// <summary>
    /// Interaction logic for FontsWindow.xaml
    /// </summary>
    public partial class FontsWindow : Window
    {
        /// <summary>
        /// Set by any grid cell edit and never cleared in this class; together with a non-null
        /// PlotControl it gates Update, so Update stays disabled until the user edits a cell.
        /// </summary>
        private bool _changed;
        private SpecChemPlotControl _plotControl;

        public SpecChemPlotControl PlotControl
        {
            get
            {
                return this._plotControl;
            }
            set
            {
                // Rows are rebuilt only when a different control is assigned; assigning the same
                // one again keeps the edits already in the grid.
                if (this._plotControl != value)
                {
                    this._plotControl = value;

                    // UI updated after the property value is set
                    this.InitializeGridData();
                }
            }
        }

        private bool HasRows
        {
            get
            {
                // Each link is checked in turn, so the bulk commands' CanExecute can be queried
                // before the grid, its data source or its rows exist without throwing.
                return this.theGridControl != null && this.theGridControl.DataSource != null && this.theGridControl.DataSource.Rows.Count > 0;
            }
        }

        #region - Command -

        // Update
        private ICommand _updateCommand                     = null;

        /// <summary>
        /// Created on first read and cached, so every binding and CanExecute query sees the same
        /// command instance; the other commands below follow the same pattern.
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                if (this._updateCommand == null)
                {
                    this._updateCommand = new RelayActionCommand(this.UpdateCommand_Executed, this.UpdateCommand_CanExecute);
                }
                return this._updateCommand;
            }
        }

        private void UpdateCommand_Executed()
        {
            // The rows are the list that InitializeGridData assigned as ItemsSource; if none was
            // assigned, data is null, nothing is written, and the window still closes.
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource as IEnumerable<FontsDialogGridDataItem>;
            if (data != null)
            {
                var dataList = data.ToList();
                // Row order is fixed by InitializeGridData. With any other row count the write is
                // skipped but the window still closes.
                if (dataList.Count == 4) // Title, LegendText, AxisTitles, AxisNumbers
                {
                    var attr = this.PlotControl.plotControl.PlotAttributes;
                    ApplyToAttribute(attr.TitleFontAttributes, dataList[0]);
                    ApplyToAttribute(attr.LegendFontAttributes, dataList[1]);
                    ApplyToAttribute(attr.XAxisTitleFontAttributes, dataList[2]);
                    // The one axis-titles row drives both axes, so X and Y title fonts become
                    // equal after Update even if they differed before; the axis-numbers row does
                    // the same for both scales below.
                    ApplyToAttribute(attr.YAxisTitleFontAttributes, dataList[2]);
                    ApplyToAttribute(attr.XAxisScalesFontAttributes, dataList[3]);
                    ApplyToAttribute(attr.YAxisScalesFontAttributes, dataList[3]);
                }
            }

            this.Close();
        }

        private bool UpdateCommand_CanExecute()
        {
            return this.PlotControl != null && this._changed;
        }

        // Cancel
        private ICommand _cancelCommand                     = null;

        public ICommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    this._cancelCommand = new RelayActionCommand(this.CancelCommand_Executed, this.CancelCommand_CanExecute);
                }
                return this._cancelCommand;
            }
        }

        private void CancelCommand_Executed()
        {
            this.Close();
        }

        private bool CancelCommand_CanExecute()
        {
            return true;
        }

        // UpdateFontFamily
        private ICommand _UpdateFontFamilyCommand            = null;

        public ICommand UpdateFontFamilyCommand
        {
            get
            {
                if (this._UpdateFontFamilyCommand == null)
                {
                    // DelegateCommand<object> receives the clicked menu item's CommandParameter,
                    // here one of the strings from FontsDialogGridDataItem.FontTexts.
                    this._UpdateFontFamilyCommand = new DelegateCommand<object>(this.UpdateFontFamilyCommand_Executed, this.UpdateFontFamilyCommand_CanExecute);
                }
                return this._UpdateFontFamilyCommand;
            }
        }

        private void UpdateFontFamilyCommand_Executed(object parameter)
        {
            var fontFamily = parameter as string;
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource;
            foreach (FontsDialogGridDataItem item in data)
            {
                // Setting the text rather than the family lets each row's text callback resolve
                // the installed FontFamily, ignoring case, so a picked name updates both
                // properties of every row.
                item.SelectedFontText = fontFamily;
            }
        }

        private bool UpdateFontFamilyCommand_CanExecute(object parameter)
        {
            return this.HasRows;
        }

        // UpdateFontWeight
        private ICommand _UpdateFontWeightCommand            = null;

        public ICommand UpdateFontWeightCommand
        {
            get
            {
                if (this._UpdateFontWeightCommand == null)
                {
                    this._UpdateFontWeightCommand = new DelegateCommand<object>(this.UpdateFontWeightCommand_Executed, this.UpdateFontWeightCommand_CanExecute);
                }
                return this._UpdateFontWeightCommand;
            }
        }

        private void UpdateFontWeightCommand_Executed(object parameter)
        {
            // The parameter is the boxed bool that the context menu passes, true for check all and
            // false for uncheck all. Like the other bulk commands, this sets the row properties
            // directly and does not touch _changed itself.
            var isBold = (bool)parameter;
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource;
            foreach (FontsDialogGridDataItem item in data)
            {
                item.IsBold = isBold;
            }
        }

        private bool UpdateFontWeightCommand_CanExecute(object parameter)
        {
            return this.HasRows;
        }

        // UpdateFontStyle
        private ICommand _UpdateFontStyleCommand            = null;

        public ICommand UpdateFontStyleCommand
        {
            get
            {
                if (this._UpdateFontStyleCommand == null)
                {
                    this._UpdateFontStyleCommand = new DelegateCommand<object>(this.UpdateFontStyleCommand_Executed, this.UpdateFontStyleCommand_CanExecute);
                }
                return this._UpdateFontStyleCommand;
            }
        }

        private void UpdateFontStyleCommand_Executed(object parameter)
        {
            var isItalic = (bool)parameter;
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource;
            foreach (FontsDialogGridDataItem item in data)
            {
                item.IsItalic = isItalic;
            }
        }

        private bool UpdateFontStyleCommand_CanExecute(object parameter)
        {
            return this.HasRows;
        }

        // UpdateTextDecorations (Underline)
        private ICommand _UpdateTextDecorationsCommand       = null;

        public ICommand UpdateTextDecorationsCommand
        {
            get
            {
                if (this._UpdateTextDecorationsCommand == null)
                {
                    this._UpdateTextDecorationsCommand = new DelegateCommand<object>(this.UpdateTextDecorationsCommand_Executed, this.UpdateTextDecorationsCommand_CanExecute);
                }
                return this._UpdateTextDecorationsCommand;
            }
        }

        private void UpdateTextDecorationsCommand_Executed(object parameter)
        {
            var isUnderline = (bool)parameter;
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource;
            foreach (FontsDialogGridDataItem item in data)
            {
                item.IsUnderline = isUnderline;
            }
        }

        private bool UpdateTextDecorationsCommand_CanExecute(object parameter)
        {
            return this.HasRows;
        }

        // UpdateFontSize
        private ICommand _UpdateFontSizeCommand              = null;

        public ICommand UpdateFontSizeCommand
        {
            get
            {
                if (this._UpdateFontSizeCommand == null)
                {
                    this._UpdateFontSizeCommand = new DelegateCommand<object>(this.UpdateFontSizeCommand_Executed, this.UpdateFontSizeCommand_CanExecute);
                }
                return this._UpdateFontSizeCommand;
            }
        }

        private void UpdateFontSizeCommand_Executed(object parameter)
        {
            // The size menu passes each entry as a boxed double, so this unboxing cast matches its
            // type exactly; e.g. choosing 14 sets every row's Size to 14.
            var fontSize = (double)parameter;
            var data = (this.theGridControl.DataSource as BindingDataTable).ItemsSource;
            foreach (FontsDialogGridDataItem item in data)
            {
                item.Size = fontSize;
            }
        }

        private bool UpdateFontSizeCommand_CanExecute(object parameter)
        {
            return this.HasRows;
        }

        #endregion - Command -

        public FontsWindow()
        {
            // InitializeComponent creates theGridControl from the XAML, so it has to run before
            // InitializeGridUI uses the control.
            this.InitializeComponent();

            this.InitializeGridUI();
        }

        /// <summary>
        /// Builds six columns named after the row item's dependency properties, so each cell binds
        /// to that property of its row. Their order matters because the context menu handler
        /// chooses its extra items by column index, 1 to 5.
        /// </summary>
        private void InitializeGridUI()
        {
            // Setup the data column info.
            var cols = new BindingDataColumn[]
            {
                new BindingDataColumn(FontsDialogGridDataItem.LabelTypeProperty.Name)
                {
                    // The label column is one-way and read-only, so the row names shown to the
                    // user cannot be edited in the grid.
                    BindingMode = System.Windows.Data.BindingMode.OneWay,
                    IsReadOnly = true,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_LabelType,
                    Width = 120
                },
                new BindingDataColumn(FontsDialogGridDataItem.SelectedFontTextProperty.Name)
                {
                    BindingMode = System.Windows.Data.BindingMode.TwoWay,
                    CellsItemsSource = FontsDialogGridDataItem.FontTexts,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Font
                },
                new BindingDataColumn(FontsDialogGridDataItem.IsBoldProperty.Name)
                {
                    BindingMode = System.Windows.Data.BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Bold
                },
                new BindingDataColumn(FontsDialogGridDataItem.IsItalicProperty.Name)
                {
                    BindingMode = System.Windows.Data.BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Italic
                },
                new BindingDataColumn(FontsDialogGridDataItem.IsUnderlineProperty.Name)
                {
                    BindingMode = System.Windows.Data.BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Underline
                },
                new BindingDataColumn(FontsDialogGridDataItem.SizeProperty.Name)
                {
                    BindingMode = System.Windows.Data.BindingMode.TwoWay,
                    CellsItemsSource = FontsDialogGridDataItem.FontSizes,
                    Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Size
                }
            };

            // The table starts with columns only; rows are added when PlotControl is assigned.
            this.theGridControl.DataSource = new BindingDataTable(cols);

            this.theGridControl.CellValueQueried += theGridControl_CellValueQueried;
            // Any cell edit reported here enables Update through _changed.
            this.theGridControl.CellValueChanged += theGridControl_CellValueChanged;
            this.theGridControl.DefaultContextMenuOpening += theGridControl_DefaultContextMenuOpening;
        }

        private void theGridControl_CellValueQueried(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs e)
        {
        }

        private void theGridControl_CellValueChanged(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueChangedEventArgs e)
        {
            this._changed = true;
        }

        /// <summary>
        /// Extends the grid's own menu with bulk actions for the clicked header. The column is
        /// matched by reference to the table's columns in the order InitializeGridUI built them: 1
        /// font, 2 bold, 3 italic, 4 underline, 5 size. The label column and menus opened anywhere
        /// other than a header get nothing extra.
        /// </summary>
        private void theGridControl_DefaultContextMenuOpening(object sender, BelneLia.Engineering.GridControls.EventArgs.DefaultContextMenuEventArgs e)
        {
            var cols = this.theGridControl.DataSource.Columns;

            if (e.IsOpenFromColumnHeader)
            {
                if (e.SourceColumn == cols[1])
                {
                    // A separator is added only when the default menu already has items, so a menu
                    // never starts with a separator.
                    if (e.DefaultContextMenu.HasItems)
                    {
                        e.DefaultContextMenu.Items.Add(new Separator());
                    }

                    var m = new MenuItem { Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Font };
                    foreach (var item in FontsDialogGridDataItem.FontTexts)
                    {
                        // One entry per installed font, each passing its own name as the
                        // parameter; e.g. choosing "Arial" sets every row's font to Arial.
                        m.Items.Add(this.CreateMenuItem(item, this.UpdateFontFamilyCommand, item));
                    }
                    e.DefaultContextMenu.Items.Add(m);
                }
                else if (e.SourceColumn == cols[2])
                {
                    if (e.DefaultContextMenu.HasItems)
                    {
                        e.DefaultContextMenu.Items.Add(new Separator());
                    }
                    // Both entries share one command and differ only in the bool parameter, which
                    // becomes every row's IsBold.
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_CheckAllRows, this.UpdateFontWeightCommand, true));
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_UncheckAllRows, this.UpdateFontWeightCommand, false));
                }
                else if (e.SourceColumn == cols[3])
                {
                    if (e.DefaultContextMenu.HasItems)
                    {
                        e.DefaultContextMenu.Items.Add(new Separator());
                    }
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_CheckAllRows, this.UpdateFontStyleCommand, true));
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_UncheckAllRows, this.UpdateFontStyleCommand, false));
                }
                else if (e.SourceColumn == cols[4])
                {
                    if (e.DefaultContextMenu.HasItems)
                    {
                        e.DefaultContextMenu.Items.Add(new Separator());
                    }
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_CheckAllRows, this.UpdateTextDecorationsCommand, true));
                    e.DefaultContextMenu.Items.Add(this.CreateMenuItem(ApwnResources.SpecChemPlot_FontsDialog_ContextMenu_UncheckAllRows, this.UpdateTextDecorationsCommand, false));
                }
                else if (e.SourceColumn == cols[5])
                {
                    if (e.DefaultContextMenu.HasItems)
                    {
                        e.DefaultContextMenu.Items.Add(new Separator());
                    }
                    var m = new MenuItem { Header = ApwnResources.SpecChemPlot_FontsDialog_Column_Size };
                    foreach (var item in FontsDialogGridDataItem.FontSizes)
                    {
                        // The header shows the number as text, while the parameter stays a double
                        // for UpdateFontSizeCommand's cast.
                        m.Items.Add(this.CreateMenuItem(item.ToString(), this.UpdateFontSizeCommand, item));
                    }
                    e.DefaultContextMenu.Items.Add(m);
                }
            }
        }

        private void InitializeGridData()
        {
            // Without a plot there is nothing to read, so the method returns before building any
            // rows.
            if (this.PlotControl == null) return;

            var dataList = new List<FontsDialogGridDataItem>();
            var plotAttr = this.PlotControl.plotControl.PlotAttributes;
            dataList.Add(CreateFontsDialogGridDataItem(ApwnResources.SpecChemPlot_FontsDialog_LabelType_Title, plotAttr.TitleFontAttributes));
            dataList.Add(CreateFontsDialogGridDataItem(ApwnResources.SpecChemPlot_FontsDialog_LabelType_LegendText, plotAttr.LegendFontAttributes));
            // Only the X axis attributes seed the axis rows and the Y axis values are not read,
            // yet Update writes these rows to both axes.
            dataList.Add(CreateFontsDialogGridDataItem(ApwnResources.SpecChemPlot_FontsDialog_LabelType_AxisTitles, plotAttr.XAxisTitleFontAttributes)); // use XAxis
            dataList.Add(CreateFontsDialogGridDataItem(ApwnResources.SpecChemPlot_FontsDialog_LabelType_AxisNumbers, plotAttr.XAxisScalesFontAttributes)); // use XAxis
            (this.theGridControl.DataSource as BindingDataTable).ItemsSource = dataList;
        }

        /// <summary>
        /// Builds a command-bound menu entry; the command's CanExecute decides whether the entry is
        /// enabled, so bulk entries are disabled while the grid has no rows.
        /// </summary>
        private MenuItem CreateMenuItem(string header, ICommand command, object parameter)
        {
            return new MenuItem()
            {
                Header = header,
                Command = command,
                CommandParameter = parameter
            };
        }

        /// <summary>
        /// Maps attributes to check boxes by exact equality, so only Bold counts as bold: a
        /// SemiBold title shows unchecked, and ApplyToAttribute would then write Normal. Setting
        /// SelectedFontFamily also fills SelectedFontText through the item's own callback.
        /// </summary>
        private static FontsDialogGridDataItem CreateFontsDialogGridDataItem(string labelType, SpecPlotFontAttributes attr)
        {
            return new FontsDialogGridDataItem()
            {
                LabelType = labelType,
                SelectedFontFamily = attr.FontFamily,
                IsBold = attr.FontWeight == System.Windows.FontWeights.Bold,
                IsItalic = attr.FontStyle == System.Windows.FontStyles.Italic,
                IsUnderline = attr.TextDecorations == System.Windows.TextDecorations.Underline,
                Size = attr.FontSize
            };
        }

        /// <summary>
        /// Reverses CreateFontsDialogGridDataItem: unchecked flags write Normal weight and style,
        /// and an unchecked underline writes null decorations. The family written is whatever the
        /// row resolved, which is null if its font matched no installed family.
        /// </summary>
        private static void ApplyToAttribute(SpecPlotFontAttributes attr, FontsDialogGridDataItem fddi)
        {
            attr.FontFamily = fddi.SelectedFontFamily;
            attr.FontWeight = fddi.IsBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            attr.FontStyle = fddi.IsItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            attr.TextDecorations = fddi.IsUnderline ? System.Windows.TextDecorations.Underline : null;
            attr.FontSize = fddi.Size;
        }
    }
}
