using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Localization;
using System.Collections;
using BelneLia.LanroVex.MMForms;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	/// <summary>
	/// Interaction logic for CapeOpenPackageDetail.
	/// </summary>
	public partial class CapeOpenPackageDetail : Window
	{
		#region Data Members

		/// <summary>
		/// Gets or sets single phase properties.
		/// </summary>
		/// <value>The single phase properties.</value>
		public ObservableCollection<PackageDetailCompItem> SinglePhaseProperties
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets two phase properties.
		/// </summary>
		/// <value>The two phase properties.</value>
		public ObservableCollection<PackageDetailCompItem> TwoPhaseProperties
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets all phases.
		/// </summary>
		/// <value>All phases.</value>
		public ObservableCollection<PackageDetailCompItem> AllPhases
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the data grid view detail.
		/// </summary>
		/// <value>The data grid view detail.</value>
		public ObservableCollection<PackageDetailCompItem> AllComponentsDetail
		{
			get;
			set;
		}

		/// <summary>
		/// All components detail without order
		/// </summary>
		///
		private ObservableCollection<PackageDetailCompItem> AllComponentsDetailWithoutOrder
		{
			get;
			set;
		}

		private readonly Dictionary<string, string> LocalizedPhasesDict = new Dictionary<string, string>()
		{
			{"L2","" },
			{"Liquid","" },
			{"LiquidLiquid","" },
			{"Overall","" },
			{"Solid","" },
			{"Vapor","" },
			{"VaporLiquid","" }
		};

		private static string GetLocalizedPhaseName( string phase )
		{
			return phase;
		}

		private static string GetLocalizedPropertyName(string property)
		{
			return property;
		}

		#endregion

		#region Constructor (Public)
		/// <summary>
		/// Initializes a new instance of the <see cref="CapeOpenPackageDetail"/> class.
		/// </summary>
		/// <param name="strPackage">The STR package.</param>
		/// <param name="strSys">The STR sys.</param>
		public CapeOpenPackageDetail(string strPackage, string strSys)
		{
			InitializeComponent();

			// Components are kept in their original order here and sorted into AllComponentsDetail
			// further down.
			AllComponentsDetailWithoutOrder = ImportPackageHelp.GetComponents();
			SinglePhaseProperties = ImportPackageHelp.GetProperties();

			if( SinglePhaseProperties != null )
			{
				// Sort the name.
				List<PackageDetailCompItem> temp = SinglePhaseProperties.ToList();
				// Names are changed in place on the same item objects, before sorting, so the sort
				// sees the final names.
				for( int i = 0; i < temp.Count; i++ )
				{
					string localizedPropertyName = GetLocalizedPropertyName( temp[i].Name );
					temp[i].Name = localizedPropertyName;
				}

				// string.Compare uses the current culture, so the order follows the user's locale;
				// null names sort first.
				temp.Sort(delegate(PackageDetailCompItem x, PackageDetailCompItem y)
				          {
				          	return string.Compare(x.Name, y.Name);
				          });

				// A new collection replaces the fetched one, so anything holding the old reference
				// keeps the unsorted order.
				SinglePhaseProperties = new ObservableCollection<PackageDetailCompItem>(temp);
			}

			TwoPhaseProperties = ImportPackageHelp.GetProperties1();

			if( TwoPhaseProperties != null )
			{
				// Sort the name.
				List<PackageDetailCompItem> temp = TwoPhaseProperties.ToList();
				for( int i = 0; i < temp.Count; i++ )
				{
					string localizedPropertyName = GetLocalizedPropertyName( temp[i].Name );
					temp[i].Name = localizedPropertyName;
				}

				temp.Sort(delegate(PackageDetailCompItem x, PackageDetailCompItem y)
				          {
				          	return string.Compare(x.Name, y.Name);
				          });

				TwoPhaseProperties = new ObservableCollection<PackageDetailCompItem>(temp);
			}

			AllPhases = ImportPackageHelp.GetPhases();

			if( AllPhases != null )
			{
                // Phases go through the same rename, sort and replace steps as the two property
                // lists above.
                List<PackageDetailCompItem> temp = AllPhases.ToList();
				for( int i = 0; i < temp.Count; i++ )
				{
					string localizedPhaseName = GetLocalizedPhaseName( temp[i].Name );
					temp[i].Name = localizedPhaseName;
				}

                temp.Sort(delegate(PackageDetailCompItem x, PackageDetailCompItem y)
				          {
				          	return string.Compare(x.Name, y.Name);
				          });

				AllPhases = new ObservableCollection<PackageDetailCompItem>(temp);
			}

			if( AllComponentsDetailWithoutOrder != null )
			{
				// OrderBy is a stable sort, so components with equal names keep their fetched
				// order.
				AllComponentsDetail = AllComponentsDetailWithoutOrder.ToIEnumerable().OrderBy(x => x.Name).ToObservableCollection();
			}

			// With no phases, or when any of the three lists is missing, Label stays null and the
			// summary line is blank.
			if( AllPhases != null && SinglePhaseProperties != null && TwoPhaseProperties != null && AllPhases.Count > 0 )
			{
				// Load the detail header.
				if( SinglePhaseProperties.Count != 1 )
				{
					if( TwoPhaseProperties.Count != 1 )
					{
						if( AllPhases.Count != 1 )
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel1, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
						else
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel2, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
					}
					else
					{
						if( AllPhases.Count != 1 )
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel3, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
						else
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel4, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
					}
				}
				else
				{
					if( TwoPhaseProperties.Count != 1 )
					{
						if( AllPhases.Count != 1 )
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel5, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
						else
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel6, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
					}
					else
					{
						if( AllPhases.Count != 1 )
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel7, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
						else
						{
							Label = string.Format(ApwnResources.CapeOpenPackageDetailLabel8, SinglePhaseProperties.Count, TwoPhaseProperties.Count, AllPhases.Count);
						}
					}
				}
			}

			// Header gets the package name followed by the system name.
			Header = string.Format(ApwnResources.CapeOpenPackageDetailHeader, strPackage, strSys);
			// Header and Label must be set before Loaded runs. DataContext is assigned there, and
			// these properties raise no change notice.
			Loaded += CapeOpenPackageDetail_Loaded;
		}
		#endregion

		#region Method (Private)

		private void CapeOpenPackageDetail_Loaded(object sender, RoutedEventArgs e)
		{
			// Set data context after window is loaded.
			DataContext = this;
		}
		#endregion

		#region Method (Public)

		/// <summary>
		/// Gets header.
		/// </summary>
		/// <value>The header.</value>
		public string Header
		{
			get;
			set;
		}

		/// <summary>
		/// Gets  label.
		/// </summary>
		/// <value>The label.</value>
		public string Label
		{
			get;
			set;
		}
		#endregion
	}


	/// <summary>
	/// Conversion helpers between collection types.
	/// </summary>
	public static class LinqHelper
	{
		/// <summary>
		/// Copies items one by one into a new collection; the source is enumerated only once.
		/// </summary>
		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
		{
			var collection = new ObservableCollection<T>();
			foreach (var item in source)
				collection.Add(item);
			return collection;
		}
		/// <summary>
		/// Copies into a list, so sorting the result leaves the observable source as it was.
		/// </summary>
		public static IEnumerable<T> ToIEnumerable<T>(this ObservableCollection<T> source)
		{
			var collection = new List<T>();
			foreach (var item in source)
				collection.Add(item);
			return collection;
		}
	}
}
