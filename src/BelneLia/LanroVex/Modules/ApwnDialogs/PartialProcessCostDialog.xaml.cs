/*
 * Puts a summary grid form inside this window, set up with the XMLObjFilter parameter equal to
 * "Equipment". The constructor builds the form and its view model and gives the view model a
 * CxsDataProvider resolved from the container. It then links the two both ways (DataContext, a
 * reflected ViewModel property and the View back-reference) and calls the view model's non-public
 * OnViewChanged before adding the form to mainGrid.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMForms.SummaryGrid;
    using Microsoft.Practices.Unity;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Interaction logic for PartialProcessCostDialog.xaml
    /// </summary>
    public partial class PartialProcessCostDialog : Window
    {
        private MMSummaryGridForm _summaryGridForm;
        private MMSummaryGridFormViewModel _summaryGridFormViewModel;
        private IUnityContainer _container;

        const string ParameterNameXmlFilter = "XMLObjFilter";
        const string XmlFilterOfEquipment = "Equipment";

        public IUnityContainer UnityContainer
        {
            get { return this._container; }
            set { _container = value; }
        }

        public PartialProcessCostDialog(IUnityContainer unityContainer)
        {
            // Must be assigned before the Resolve call below, which reads it through
            // UnityContainer.
            _container = unityContainer;
            InitializeComponent();

            _summaryGridForm = new MMSummaryGridForm();
            _summaryGridFormViewModel = new MMSummaryGridFormViewModel();

            _summaryGridFormViewModel.ResolvedCxsProvider = UnityContainer.Resolve<CxsDataProvider>();

            _summaryGridFormViewModel.ResolveUpdateParameter(ParameterNameXmlFilter, XmlFilterOfEquipment);

            _summaryGridForm.DataContext = _summaryGridFormViewModel;

            // If the form has no public instance property named ViewModel, GetProperty returns
            // null and this line throws NullReferenceException.
            _summaryGridForm.GetType().GetProperty("ViewModel", BindingFlags.Instance | BindingFlags.Public).SetValue(_summaryGridForm, _summaryGridFormViewModel, null);

            _summaryGridFormViewModel.View = _summaryGridForm;

            // Runs after View is assigned on the line above, so OnViewChanged sees the form.
            _summaryGridFormViewModel.GetType().GetMethod("OnViewChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_summaryGridFormViewModel, null);

            mainGrid.Children.Add(_summaryGridForm);
        }
    }
}
