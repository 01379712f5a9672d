/*
 * Supplies the components grid with cell values, defaulted flags, pasted values, property edits
 * and row deletion by forwarding each call to the static ComponentSpecificationWrapper by row
 * index. Columns map by position: 0 ID, 1 type, 2 name, 3 alias, 4 CASN. The class answers its own
 * GetService requests for row removal, cell editing and view hosting. The view host setter
 * supplies the owning grid, whose first bound row carries the type combo's multimap. That multimap
 * converts type text between wrapper values and displayed names in both directions. Wrapper
 * rejections that carry a message are shown in a message box and still count as handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.CydaRa.CxsViewModel;
using BelneLia.CydaRa.CxsViewModel.ViewData;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Engineering.GridControls.Bindings;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.UnityExtensions;
using ComponentSpecificationWrapper = BelneLia.LanroVex.UnmanagedWrapper.ComponentSpecificationWrapper;

namespace BelneLia.LanroVex.Modules.ScrollAreaDataRetrievers
{
    internal class ComponentsGridDataRetriever :
        IMMScrollAreaMSDataRetriever,
        IServiceProvider,
        IDataRetrieverServiceRowsRemover,
        IDataRetrieverServiceCellValueEditor,
        IDataRetrieverServiceViewHost
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Built on the first paste into the type column that finds a bound row, then kept for the
        /// life of the instance; while it is null, pasted type text becomes null.
        /// </summary>
        private Func<string, string> _componentTypeTextConverter;
        /// <summary>
        /// The grid assigns the owner through this member; until it does, ScrollAreaVector is null
        /// and type text is neither localized nor converted.
        /// </summary>
        MMScrollAreaMS IDataRetrieverServiceViewHost.ScrollAreaOwner {
            get => Owner;
            set => Owner = value;
        }
        private MMScrollAreaMS Owner { get; set; }
        private CxvVectorPropertyData ScrollAreaVector
        {
            get
            {
                // Only a BindingDataTable whose ItemsSource is a CxvVectorPropertyData yields
                // rows; any other data source gives null.
                if (Owner?.DataGrid?.DataSource is BindingDataTable data)
                {
                    return data.ItemsSource as CxvVectorPropertyData;
                }
                return null;
            }
        }

        public ComponentsGridDataRetriever(IUnityContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// While the wrapper is not ready, every cell is skipped on load and on paste, whatever its
        /// row or column.
        /// </summary>
        public bool IgnoreCellOnLoaded(int rowIndex, int columnIndex)
        {
            return !ComponentSpecificationWrapper.IsReady;
        }

        public bool IgnoreCellOnDataPasting(int rowIndex, int columnIndex)
        {
            return !ComponentSpecificationWrapper.IsReady;
        }


        public bool CanBeUserEntered(int rowIndex, int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Column 1 returns the localized display name of the stored type; columns beyond 4 return
        /// null.
        /// </summary>
        public object GetCellValue(int rowIndex, int columnIndex)
        {
            switch (columnIndex)
            {
                case 0:
                    return ComponentSpecificationWrapper.GetComponentID(rowIndex);

                case 1:
                    return GetLocalizedComponentText(ComponentSpecificationWrapper.GetComponentType(rowIndex));

                case 2:
                    return ComponentSpecificationWrapper.GetComponentName(rowIndex);

                case 3:
                    return ComponentSpecificationWrapper.GetComponentAlias(rowIndex);

                case 4:
                    return ComponentSpecificationWrapper.GetComponentCASN(rowIndex);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same column order as GetCellValue; unknown columns count as not defaulted.
        /// </summary>
        public bool IsCellValueDefaulted(int rowIndex, int columnIndex)
        {
            switch (columnIndex)
            {
                case 0:
                    return ComponentSpecificationWrapper.IsDefaultedComponentID(rowIndex);

                case 1:
                    return ComponentSpecificationWrapper.IsDefaultedComponentType(rowIndex);

                case 2:
                    return ComponentSpecificationWrapper.IsDefaultedComponentName(rowIndex);

                case 3:
                    return ComponentSpecificationWrapper.IsDefaultedComponentAlias(rowIndex);

                case 4:
                    return ComponentSpecificationWrapper.IsDefaultedComponentCASN(rowIndex);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Non-string values are passed on as null. Returns false with a null message for columns
        /// beyond 4, and false with the exception message when the wrapper throws.
        /// </summary>
        public bool UpdateCellValueOnDataPasting(int rowIndex, int columnIndex, object newValue, out string errorMessage)
        {
            try
            {
                errorMessage = null;
                var value = newValue as string;
                switch (columnIndex)
                {
                    case 0:
                        return ComponentSpecificationWrapper.UpdateComponentID(rowIndex, value, ref errorMessage);

                    case 1:
                        // Pasted type text is displayed text, so it is first converted to the
                        // stored option value.
                        return ComponentSpecificationWrapper.UpdateComponentType(rowIndex, GetComponentTypeValue(value), ref errorMessage);

                    case 2:
                        return ComponentSpecificationWrapper.UpdateComponentName(rowIndex, value, ref errorMessage);

                    case 3:
                        return ComponentSpecificationWrapper.UpdateComponentAlias(rowIndex, value, ref errorMessage);

                    case 4:
                        return ComponentSpecificationWrapper.UpdateComponentCASN(rowIndex, value, ref errorMessage);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        #region IMMScrollAreaMSDataRetriever
        /// <summary>
        /// Selects the update by property name, not by column; the type combo and any other name
        /// are reported as not handled.
        /// </summary>
        public bool UpdatePropertyValue(int rowIndex, CxvPropertyBase cxvProperty, string subPropertyName, object oldValue, object newValue)
        {
            // Rows with a negative index are reported as not handled, so no wrapper update runs
            // for them.
            if (rowIndex < 0)
            {
                return false;
            }

            string errorMessage = null;
            var propertyValue = newValue as string;
            var handled = false;
            switch (cxvProperty.Name)
            {
                case "txtCompID_cid":
                    // This ID update passes an extra true argument that the paste path does not
                    // pass.
                    handled = ComponentSpecificationWrapper.UpdateComponentID(rowIndex, propertyValue, true, ref errorMessage);
                    break;

                case "txtComponentName_dbname":
                    handled = ComponentSpecificationWrapper.UpdateComponentName(rowIndex, propertyValue, ref errorMessage);
                    break;

                case "txt_Formula_name":
                    handled = ComponentSpecificationWrapper.UpdateComponentAlias(rowIndex, propertyValue, ref errorMessage);
                    break;

                case "txt_Formula_CAS":
                    handled = ComponentSpecificationWrapper.UpdateComponentCASN(rowIndex, propertyValue, ref errorMessage);
                    break;
                    
                default:
                    return false;
            }

            if (!handled && !String.IsNullOrEmpty(errorMessage))
            {
                System.Windows.MessageBox.Show(errorMessage, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName);
            }
            // True when the update succeeded or was rejected with a message that was already
            // shown; for example, handled false with message "x" returns true. Only a silent
            // failure returns false.
            return handled || !String.IsNullOrEmpty(errorMessage);
        }
        #endregion


        /// <summary>
        /// Every one of the three service interfaces resolves to this same instance; any other
        /// type, including IMMScrollAreaMSDataRetriever, gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IDataRetrieverServiceRowsRemover))
            {
                return this;
            }
            if (serviceType == typeof(IDataRetrieverServiceCellValueEditor))
            {
                return this;
            }
            if (serviceType == typeof(IDataRetrieverServiceViewHost))
            {
                return this;
            }
            return null;
        }
        /// <summary>
        /// Uses the same rule as UpdatePropertyValue: a rejection with a message is shown and still
        /// reported as handled.
        /// </summary>
        public void RemoveRows(IEnumerable<int> rows, out bool handled)
        {
            string errorMessage = null;
            bool handled2;
            handled2 = ComponentSpecificationWrapper.DeleteComponents(rows, ref errorMessage);
            if (!handled2 && !String.IsNullOrEmpty(errorMessage))
            {
                System.Windows.MessageBox.Show(errorMessage, BelneLia.LanroVex.Infrastructure.SystemEnvironment.ApplicationName);
            }
            handled = handled2 || !String.IsNullOrEmpty(errorMessage);

        }

        private void PublishUpdateDisplayEvent()
        {
            _container.TryResolve<IEventAggregator>()?.GetEvent<MMControls.CompositeEvents.UpdateDisplayEvent>().Publish(MMControls.CompositeEvents.UpdateDisplayEventArgs.Empty);
        }

        private string GetComponentTypeValue(string displayedText)
        {
            EnsureComponentTypeTextConverter();

            return _componentTypeTextConverter?.Invoke(displayedText);
        }

        private void EnsureComponentTypeTextConverter()
        {
            if (_componentTypeTextConverter != null)
            {
                return;
            }
            var scrollAreaVector = ScrollAreaVector;
            if (scrollAreaVector != null && scrollAreaVector.Count > 0)
            {
                // Only the first row is read, through a dynamic member lookup, so every row is
                // taken to share one set of type options.
                dynamic item = scrollAreaVector[0];
                if (item.MMComboBox1_MultiMap is CxvMultiMapPropertyData multiMapPropertyData && multiMapPropertyData.Property is CxvMultiMapProperty mmp)
                {
                    _componentTypeTextConverter = (string displayedText) =>
                    {
                        // Unknown text falls back to the first option, and the result is that
                        // option's first value as a string. When there is no option or the option
                        // has no values, the text is returned unchanged.
                        var option = mmp.FindOptionByDisplayName(displayedText) ?? mmp.Options.FirstOrDefault();
                        if (option != null && option.Values.Count > 0)
                        {
                            var value = option.Values[0];
                            if (value != null)
                            {
                                return value.Value as string;
                            }
                        }
                        return displayedText;
                    };
                }
            }
        }

        /// <summary>
        /// Looks up the raw wrapper value by display name and returns the localized name when a
        /// matching option has values; otherwise, or with no bound rows, the raw value is returned.
        /// </summary>
        private object GetLocalizedComponentText(object itemValue)
        {
            var scrollAreaVector = ScrollAreaVector;
            if (scrollAreaVector != null && scrollAreaVector.Count > 0)
            {
                dynamic item = scrollAreaVector[0];
                if (item.MMComboBox1_MultiMap is CxvMultiMapPropertyData multiMapPropertyData && multiMapPropertyData.Property is CxvMultiMapProperty mmp)
                {
                    CxvMultiMapOption option = mmp.FindOptionByDisplayName(itemValue as string);
                    if (option != null && option.Values.Count > 0)
                    {
                        return option.DisplayLocalized;
                    }
                }
            }
            return itemValue;
        }
    }
}
