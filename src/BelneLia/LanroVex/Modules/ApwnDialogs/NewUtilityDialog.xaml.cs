/*
 * Adds a utility: it validates the name typed by the user and can seed the new utility's input
 * values from a template chosen from UtilityLibrary.xml beside the executable. Loading the window
 * focuses the name box and fills the template combo box with a blank entry followed by library
 * entries. For node types Pump, Crusher, ESP, Compr and MCompr_Specs, only the electricity entry
 * is listed. On OK, an invalid name keeps the dialog open. Otherwise the chosen template becomes
 * CxsBatchRequest entries addressed under Top.appModelV8.Utilities.<name>.Input, exposed through
 * TemplatedValues next to the name in NewItemName.
 */
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Xml.Linq;

using BelneLia.AspenCxs;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;

using System;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for NewUtilityDialog.xaml
    /// </summary>
    public partial class NewUtilityDialog : Window
    {
        #region constants

        /// <summary>
        /// Unit strings sent with template values; each value that carries one is followed by a
        /// separate uom request setting the same unit on that input.
        /// </summary>
        private const string TempUnits = "C";
        private const string PresUnits = "atm";
        private const string PriceUnits = "$/kJ";
        private const string HTCUnits = "GJ/hr-sqm-C";
        private const string HCValueUnits = "kJ/kg";
        private const string ElecPriceUnits = "$/kWhr";
        private const string DTminUnits = "C";
        private const string ViscosityUnits = "cP";
        private const string ConductivityUnits = "Watt/m-K";
        private const string DensityUnits = "kg/cum";

        #endregion

        /// <summary>
        /// Requests built on OK; TemplatedValues hands out this same list instance, and it is
        /// cleared before each rebuild so entries are not duplicated.
        /// </summary>
        private readonly List<CxsBatchRequest> _templatedValues = new List<CxsBatchRequest>();

        /// <summary>
        /// Node type given by the caller; when it is null, the full library list appears in the
        /// combo box.
        /// </summary>
        private string _nodetype;
        /// <summary>
        /// Ids the new name must not repeat; may be null, which skips the duplicate check.
        /// </summary>
        private readonly IEnumerable<string> _existingIds;

        public NewUtilityDialog(IEnumerable<string> existingIds, string defaultName = null, string nodeType = null)
        {
            this.InitializeComponent();

            if (defaultName != null)
            {
                txtNewUtility.Text = defaultName;
            }

            if (nodeType != null)
            {
                _nodetype = nodeType;
            }

            _existingIds = existingIds;
        }

        /// <summary>
        /// Read straight from the text box, so it reflects any edits up to the moment it is read.
        /// </summary>
        public string NewItemName
        {
            get
            {
                return txtNewUtility.Text;
            }
        }

        public List<CxsBatchRequest> TemplatedValues
        {
            get
            {
                return _templatedValues;
            }
        }

        #region private methods

        /// <summary>
        /// Returns true only for a non-empty id that is not already taken and passes the character
        /// rules; a null or empty id returns false without any message. The first failing rule
        /// found sets the message, which is shown in an information box before false is returned.
        /// </summary>
        private bool IsValidChildId(string childId)
        {
            var valid = false;
            if (!string.IsNullOrEmpty(childId))
            {
                var message = string.Empty;
                if (_existingIds != null && _existingIds.Contains(childId))
                {
                    message = ApwDlgRes.UtilityIDAlreadyExists;
                }
                else
                {
                    // Character rules: only ASCII is allowed, the first character must be a letter
                    // or digit, and later characters may also be $ , : + or -. For example,
                    // "HP-STEAM" passes, "-HP" fails on its first character, and "HP STEAM" fails
                    // on the space, which is put into the message.
                    for (var i = 0; i < childId.Length; ++i)
                    {
                        if (childId[i] < 0 || childId[i] > 127)
                        {
                            message = ApwnResources.MMBlkUtility_Input_Specif_InvalidId;
                            break;
                        }

                        // The ASCII test comes first, so IsLetterOrDigit here only lets ASCII
                        // letters and digits through.
                        if (!char.IsLetterOrDigit(childId[i]))
                        {
                            if (i == 0)
                            {
                                message = ApwnResources.MMBlkUtility_Input_Specif_InvalidId;
                                break;
                            }

                            // Following are valid for ids other than first character
                            if (childId[i] != '$' &&
                                childId[i] != ',' &&
                                childId[i] != ':' &&
                                childId[i] != '+' &&
                                childId[i] != '-')
                            {
                                message = string.Format(
                                    ApwnResources.MMBlkUtility_Input_Specif_InvalidCharIn, childId[i]);
                                break;
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(message))
                {
                    MMMessageBox.Show(
                        message, 
                        MMVersionHelper.MVGetI18nProductNameM(), 
                        BelneLia.LanroVex.Infrastructure.MMMessageBoxButton.OK,
                        BelneLia.LanroVex.Infrastructure.MMMessageBoxImage.Information);
                }
                else
                {
                    valid = true;
                }
            }
            return valid;
        }

        #endregion

        /// <summary>
        /// Validates the name. Then, when a template other than the blank first entry is selected,
        /// it rebuilds the request list from that template's XML before closing with a true result.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!this.IsValidChildId(this.NewItemName))
            {
                // Focusing and selecting the text lets the user retype the rejected name at once;
                // the dialog stays open.
                txtNewUtility.Focus();
                this.txtNewUtility.SelectAll();
                return;
            }

            if (cboCopyForm.SelectedIndex > 0)
            {
                // The library element was stored in the combo item's Tag when the list was filled.
                XElement utilitySettings = (cboCopyForm.SelectedItem as ComboBoxItem).Tag as XElement;
                if (utilitySettings != null)
                {
                    _templatedValues.Clear();
                    // The description goes through GetResourceString, so a description that is a
                    // resource key is stored as its localized text.
                    _templatedValues.Add(new CxsBatchRequest(GetFullPath("DESCRIPTION"), "value", null,
                        GetResourceString(utilitySettings.Attribute("Description").Value)));

                    // Only the first Parameters element is used; without one, only the description
                    // and the name-based CO2 settings below are added.
                    var parameters = utilitySettings.Descendants("Parameters").FirstOrDefault();
                    if (parameters != null)
                    {
                        // Each optional attribute below adds requests only when it is present, in
                        // this fixed order.
                        _templatedValues.Add(new CxsBatchRequest(GetFullPath("UTILITY_TYPE"), "value", null,
                            parameters.Attribute("Utility-Type").Value));

                        if (parameters.Attribute("Option") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("CALOPT"), "value", null,
                            parameters.Attribute("Option").Value));
                        }

                        if (parameters.Attribute("InletTemp") != null)
                        {
                            // Numeric values are sent with their unit and followed by a uom
                            // request; for InletTemp="25" this yields TIN value 25 in C, then TIN
                            // uom C.
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("TIN"), "value", TempUnits,
                                parameters.Attribute("InletTemp").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("TIN"), "uom", null, TempUnits));
                        }

                        if (parameters.Attribute("OutletTemp") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("TOUT"), "value", TempUnits,
                                parameters.Attribute("OutletTemp").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("TOUT"), "uom", null, TempUnits));
                        }

                        if (parameters.Attribute("InletPres") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("PRES"), "value", PresUnits,
                                parameters.Attribute("InletPres").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("PRES"), "uom", null, PresUnits));
                        }

                        if (parameters.Attribute("OutletPres") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("PRES_OUT"), "value", PresUnits,
                                parameters.Attribute("OutletPres").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("PRES_OUT"), "uom", null, PresUnits));
                        }

                        // An energy price also switches OPT_UTI_COST to ENERG-PRICE, written
                        // before the price itself.
                        if (parameters.Attribute("Energy-Price") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("OPT_UTI_COST"), "value", null,
                            "ENERG-PRICE"));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("ENERGY_PRICE"), "value", PriceUnits,
                                parameters.Attribute("Energy-Price").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("ENERGY_PRICE"), "uom", null,
                                PriceUnits));
                        }

                        if (parameters.Attribute("HTC") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("HTC"), "value", HTCUnits,
                                parameters.Attribute("HTC").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("HTC"), "uom", null, HTCUnits));
                        }

                        if (parameters.Attribute("HCValue") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("COOLING_VALU"), "value",
                                HCValueUnits, parameters.Attribute("HCValue").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("COOLING_VALU"), "uom", null,
                                HCValueUnits));
                        }

                        if (parameters.Attribute("Elec-Price") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("ELEC_PRICE"), "value", ElecPriceUnits,
                                parameters.Attribute("Elec-Price").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("ELEC_PRICE"), "uom", null,
                                ElecPriceUnits));
                        }

                        // These two values carry no unit, so no uom request follows them.
                        if (parameters.Attribute("InletVfrac") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("VFRAC"), "value", null,
                                parameters.Attribute("InletVfrac").Value));
                        }

                        if (parameters.Attribute("OutletVfrac") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("VFRAC_OUT"), "value", null,
                                parameters.Attribute("OutletVfrac").Value));
                        }

                        if (parameters.Attribute("DTmin") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("MIN_TAPP"), "value", DTminUnits,
                                parameters.Attribute("DTmin").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("MIN_TAPP"), "uom", null, DTminUnits));
                        }

                        if (parameters.Attribute("Viscosity") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("VISCOSITY"), "value", ViscosityUnits,
                                parameters.Attribute("Viscosity").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("VISCOSITY"), "uom", null,
                                ViscosityUnits));
                        }

                        if (parameters.Attribute("Conductivity") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("CONDUCTIVITY"), "value",
                                ConductivityUnits, parameters.Attribute("Conductivity").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("CONDUCTIVITY"), "uom", null,
                                ConductivityUnits));
                        }

                        if (parameters.Attribute("Density") != null)
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("DENSITY"), "value", DensityUnits,
                                parameters.Attribute("Density").Value));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("DENSITY"), "uom", null,
                                DensityUnits));
                        }

                    }
                    var nameAttribute = utilitySettings.Attribute("Name");
                    if (nameAttribute != null)
                    {
                        var name = nameAttribute.Value;
                        // CO2 calculation settings are added for any named template except
                        // Utility_CoolingWater and Utility_Air; a missing or empty Name adds none.
                        if (!string.IsNullOrEmpty(name) && !name.Equals("Utility_CoolingWater") && !name.Equals("Utility_Air"))
                        {
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("CALCCO2"), "value", null, "YES"));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("FACTORSOURCE"), "value", null, "US-EPA-Rule-E9-5711"));
                            _templatedValues.Add(new CxsBatchRequest(GetFullPath("FUELSOURCE"), "value", null, "Natural_gas"));
                        }
                    }
                    // The efficiency value, when present, is always the last request in the list.
                    if (parameters != null && parameters.Attribute("Efficiency") != null)
                    {
                        _templatedValues.Add(new CxsBatchRequest(GetFullPath("EFFICIENCY"), "value", null, parameters.Attribute("Efficiency").Value));
                    }
                }
            }

            // Also reached with the blank entry selected, in which case the request list is not
            // touched.
            this.DialogResult = true;
        }

        /// <summary>
        /// Builds the model path from the current text box content: name "LPSTEAM" and part "TIN"
        /// give Top.appModelV8.Utilities.LPSTEAM.Input.TIN. It relies on the name having been
        /// validated first.
        /// </summary>
        private string GetFullPath(string part)
        {
            return string.Format("Top.appModelV8.Utilities.{0}.Input.{1}", txtNewUtility.Text, part);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting the default name lets the user overwrite it by typing.
            this.txtNewUtility.Focus();
            this.txtNewUtility.SelectAll();
            this.GetCopyFromUtilities();
        }

        /// <summary>
        /// Fills the template combo box on load. The blank entry at index 0 means no template,
        /// which is why OK only copies settings for an index above 0.
        /// </summary>
        private void GetCopyFromUtilities()
        {
            try
            {
                // Add Blank item
                var blankItem = new ComboBoxItem {Content = ApwDlgRes.Blank};
                this.cboCopyForm.Items.Add(blankItem);

                // Add items from library
                var path = Path.Combine(Directory.GetParent(SystemEnvironment.ExecutablePath).FullName, "UtilityLibrary.xml");
                // The library file is read from the executable's folder on each load. Any
                // exception from here on, such as a missing file or an entry without Name, is
                // discarded. The combo box then keeps the items added so far, at least the blank
                // entry.
                var doc = XDocument.Load(path);

                // Pump, Crusher, ESP, Compr, MCompr_Specs - Electricity only.
                if (string.Equals(_nodetype, "Pump", System.StringComparison.OrdinalIgnoreCase) 
                    || string.Equals(_nodetype, "Crusher", System.StringComparison.OrdinalIgnoreCase) 
                    || string.Equals(_nodetype, "ESP", System.StringComparison.OrdinalIgnoreCase)
                    || string.Equals(_nodetype, "Compr", System.StringComparison.OrdinalIgnoreCase)
                    || string.Equals(_nodetype, "MCompr_Specs", System.StringComparison.OrdinalIgnoreCase))
                {
                    // For these node types only the Utility_Electricity entry is offered, matched
                    // by name without regard to case, and only when its first Parameters element
                    // declares Utility-Type ELECTRICITY.
                    var elec = doc.Root.Descendants("Utility").FirstOrDefault(
                        p => string.Equals(p.Attribute("Name").Value, "Utility_Electricity", System.StringComparison.OrdinalIgnoreCase));
                    if (elec != null)
                    {
                        var parameters = elec.Descendants("Parameters").FirstOrDefault();
                        if (parameters != null
                            && parameters.Attribute("Utility-Type") != null
                            && string.Equals(parameters.Attribute("Utility-Type").Value, "ELECTRICITY", System.StringComparison.OrdinalIgnoreCase))
                        {
                            var item = new ComboBoxItem
                                {
                                    Content = GetResourceString(elec.Attribute("Name").Value),
                                    ToolTip = GetResourceString(elec.Attribute("Description").Value),
                                    Tag = elec
                                };
                            this.cboCopyForm.Items.Add(item);
                        }
                    }
                }
                else
                {
                    // Other node types, including none, get every Utility element in document
                    // order.
                    foreach (var item in doc.Root.Descendants("Utility"))
                    {
                        var comboBoxItem = new ComboBoxItem
                        {
                            Content = GetResourceString(item.Attribute("Name").Value),
                            ToolTip = GetResourceString(item.Attribute("Description").Value),
                            Tag = item
                        };
                        this.cboCopyForm.Items.Add(comboBoxItem);
                    }
                }

                if (this.cboCopyForm.HasItems)
                {
                    // The blank entry is always present here, so this selects it as the default.
                    this.cboCopyForm.SelectedIndex = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the localized text for a resource key in the dialog resources' culture, or the
        /// key itself when no non-empty text exists, so library names without a resource entry show
        /// as written.
        /// </summary>
        private static string GetResourceString(string name)
        {
            var result = ApwDlgRes.ResourceManager.GetString(name, ApwDlgRes.Culture);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return name;
        }
    }
}
