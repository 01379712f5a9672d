/*
 * Modal window that shows file filter entries for selection and converts between them and an
 * integer bitmask. The constructor marks each entry selected when its HapThing bit is set in the
 * mask, and the OK handler rebuilds the mask from the selected entries, exposed afterwards through
 * CustomExportList.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	/// <summary>
	/// Interaction logic for UserDefinedExportListDialog.xaml
	/// </summary>
	public partial class UserDefinedExportListDialog : Window, System.ComponentModel.INotifyPropertyChanged
	{
		private Collection<FileFilterElement> m_fileFilterArray;
		private int m_customExportList;
		public event PropertyChangedEventHandler PropertyChanged;

		// Create the OnPropertyChanged method to raise the event 
		protected void OnPropertyChanged(string changed)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (null != handler)
			{
				handler(this, new PropertyChangedEventArgs(changed));
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ffa"></param>
		/// <param name="customExportList"></param>
		public UserDefinedExportListDialog(Collection<FileFilterElement> ffa, int customExportList)
		{
			InitializeComponent();
			m_fileFilterArray = ffa;
			m_customExportList = customExportList;
			this.ResizeMode = ResizeMode.NoResize;
			foreach (FileFilterElement ffe in m_fileFilterArray)
			{
				int i = (int)ffe.HapThing;
				// Example: HapThing 3 gives 1 << 3 = 8; with customExportList 10 (binary 1010), 10
				// & 8 = 8, so the entry starts selected.
				int compare = 1 << i;
				int and = m_customExportList & compare;
				ffe.Selected = (and > 0) ? true : false;
			}
		}

		public Collection<FileFilterElement> FilterItems
		{
			get { return m_fileFilterArray; }
			private set { }
		}

		public int CustomExportList
		{
			get { return m_customExportList; }
			private set { }
		}
		/// <summary>
		/// OK action
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			// The mask is cleared first so unchecked entries lose their bits; Cancel skips this
			// and keeps the mask passed in.
			m_customExportList = 0;
			foreach (FileFilterElement ffe in m_fileFilterArray)
			{
				if (ffe.Selected)
				{
					int i = (int)ffe.HapThing;
					int or = 1 << i;
					m_customExportList |= or;
				}
			}
			this.Close();
		}
		private void btn_Cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			this.Close();
		}
	}
}
