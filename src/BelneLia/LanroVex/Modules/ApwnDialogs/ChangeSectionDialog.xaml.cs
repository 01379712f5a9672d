namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using Microsoft.Practices.Unity;
	using BelneLia.AspenCxs;
	using ValvoTec;
	using BelneLia.LanroVex.Modules.ApwnApplication;
	using BelneLia.LanroVex.Infrastructure;
	using BelneLia.LanroVex.Localization;
	using BelneLia.LanroVex.UnmanagedWrapper;
	using BelneLia.LanroVex.Aosapfs;

	/// <summary>
	/// This dialog gets the graphical section name information. This allows the
	/// user to enter a new section name to move an item to.
	/// </summary>
	public partial class ChangeSectionDialog : Window
	{
		/// <summary>
		/// This member stores the root flowsheet object.
		/// </summary>
		private object m_RootModel;

		/// <summary>
		/// This constructor sets default values for this dialog.
		/// </summary>
		/// <param name="container">Unity container.</param>
		/// <param name="rootModel">Root flowsheet object.</param>
		public ChangeSectionDialog(IUnityContainer container, object rootModel)
		{
			// InitializeComponent must run first so the named controls exist before any handler or
			// SetOwner touches them.
			this.InitializeComponent();
			this.SectionNameLength = 8;
			this.m_RootModel = rootModel;
			this.UnityContainer = container;
            // SetOwner resolves from UnityContainer, so the container must be assigned on the line
            // above before this call.
            this.SetOwner();
			// This handler runs in addition to Window_Loaded from the XAML; it only sets the data
			// context and makes OK the default button.
			this.Loaded += new RoutedEventHandler(this.ChangeSectionDialog_Loaded);
		}
		
		/// <summary>
		/// This method resets the default button in the dialog.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">The event object.</param>
		private void ChangeSectionDialog_Loaded(object sender, RoutedEventArgs e)
		{
			this.DataContext = this;
			this.btnOk.IsDefault = true;
		}

		/// <summary>
		/// Gets or sets the name of a Flowsheet section.
		/// </summary>
		public string SectionName { get; set; }

		/// <summary>
		/// Gets or sets the ID of the new section.
		/// </summary>
		public string NewSectionId { get; set; }

		/// <summary>
		/// Gets the next section ID.
		/// </summary>
		public string NextSectionId { get; private set; }

		/// <summary>
		/// Gets or sets the model full name.
		/// </summary>
		public string ModelFullName { get; set; }

		/// <summary>
		/// Gets or sets Unity inversion of control container.
		/// </summary>
		public IUnityContainer UnityContainer { get; set; }

		/// <summary>
		/// Gets or sets model section name length.
		/// </summary>
		public int SectionNameLength { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Section Name change along with New section added.
		/// </summary>
		public bool NewAndChangeSection { get; set; }

		/// <summary>
		/// This method verify OK button is clicked.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event object.</param>
		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
            // If Creating a New 
			if (this.rbtnNew.IsChecked == true)
			{
				// The text is taken as typed, with no trimming, so leading or trailing spaces fail
				// validation.
				string strNewSection = this.tbxNewSectionName.Text;
                // Validate New SectionName
                if (!ValidSectionName(strNewSection))
				{
					// The dialog stays open so the user can correct the name after the message.
					return;
				}

				this.NewAndChangeSection = true;
				this.NewSectionId = strNewSection;
			}

			// Only one radio button in the group can be checked, so at most one of these branches
			// runs.
			if (this.rbtnMoveTo.IsChecked == true)
			{
				this.NewAndChangeSection = false;

				if (this.cbxSectionName.SelectedItem != null)
				{
					this.NewSectionId = this.cbxSectionName.SelectedValue.ToString();
				}
				else
				{
					// An empty ID means Move To was chosen with no section available or selected;
					// the dialog still closes with a true result.
					this.NewSectionId = string.Empty;
				}

			}

			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// This method verify cancel button is clicked.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event object.</param>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}

		/// <summary>
		/// This method sets up the dialog when loading.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event object.</param>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The cast throws if the root model is not an IAModel, so callers must pass that type.
			MMPFSHelper.IsValidHierachyModel((IAModel)m_RootModel);
			// Get the next section ID so it can be offered as the default new section name.
			this.NextSectionId = MMPFSHelper.GetNextSectionId((IAModel)m_RootModel);

			// Get the items to add to the combo box.  It must be full path names.
            string strNameForSection = string.Empty;
            // With no model name the sections are read from the top-level flowsheet path.
            if (string.IsNullOrEmpty(this.ModelFullName))
            {
                strNameForSection = "Top.appModelV8.Flowsheet.Section";
            }
            else
            {
                strNameForSection = "Top.appModel";
                // Each dot-separated part of the name becomes one nested block level. For example,
                // "A.B" gives "Top.appModel.Blocks.A.Data.Blocks.B.Data.Flowsheet.Section".
                string[] splitFullName = this.ModelFullName.Split(new char[] { '.' });
                foreach (string tempFullName in splitFullName)
                {
                    strNameForSection += ".Blocks." + tempFullName + ".Data";
                }

                strNameForSection += ".Flowsheet.Section";
            }

			string[] items = CxsConverter.ValueToStringArray(
				this.UnityContainer.Resolve<CxsCase>().BatchGet(strNameForSection, "child_ids"));

			// The section list can come back null, so the combo box is left empty in that case.
			if (items != null)
			{
				foreach (string item in items)
				{
					this.cbxSectionName.Items.Add(item);
				}
			}

			// With no current section, the first listed section is preselected, or nothing is
			// selected if the list is empty.
			if (string.IsNullOrEmpty(this.SectionName))
			{
				if ((items != null) && (items.Count() > 0))
				{
					this.cbxSectionName.SelectedItem = items[0];
				}
				else
				{
					this.cbxSectionName.SelectedItem = null;

				}
			}
			else
			{	
				// Selecting by value only works when SectionName matches one of the listed items;
				// otherwise nothing is selected.
				this.cbxSectionName.SelectedValue = this.SectionName;
			}

			// Set to Move To.
			this.rbtnMoveTo.IsChecked = true;
		}

		/// <summary>
		/// This method changes some properties when the window changes.
		/// </summary>
		private void UpdateWindow()
		{
			if (this.rbtnMoveTo.IsChecked == true)
			{
				this.tbxNewSectionName.IsEnabled = false;
				this.cbxSectionName.IsEnabled = true;
			}

			if (this.rbtnNew.IsChecked == true)
			{
				this.tbxNewSectionName.IsEnabled = true;
				this.cbxSectionName.IsEnabled = false;

				// The next section ID is offered only when the box is empty, so text the user
				// already typed is kept when they switch back.
				if (string.IsNullOrEmpty(this.tbxNewSectionName.Text))
				{
					this.tbxNewSectionName.Text = this.NextSectionId;
				}
			}		
		}

		/// <summary>
		/// This method changes some properties when the user switches which radio button is
		/// selected.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event object.</param>
		private void rbtnMoveTo_Checked(object sender, RoutedEventArgs e)
		{
			this.UpdateWindow();
		}

		/// <summary>
		/// This method changes some properties when the user switches which radio button is
		/// selected.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event object.</param>
		private void rbtnNew_Checked(object sender, RoutedEventArgs e)
		{
			this.UpdateWindow();
		}

		/// <summary>
		/// Set the owner of this dalog
		/// </summary>
        private void SetOwner()
        {
            ApwnApplication app = this.UnityContainer.Resolve<IApwnApplication>() as ApwnApplication;
            // If the application cannot be resolved as ApwnApplication, the dialog has no owner,
            // so CenterOwner has no window to center on.
            if (null == app)
            {
                return;
            }

            ValvoTecWindow shell = app.ActiveWindow as ValvoTecWindow;
            if (null != shell)
            {
                this.Owner = shell;
            }
        }

		/// <summary>
		/// This method verify the content entered in new section name.
		/// </summary>
		/// <param name="strNewSection">Section name to insert into section name collection.</param>
		/// <returns>True if section name meets formatting requirement.</returns>
		private bool ValidSectionName(string strNewSection)
		{
			bool isValid = true;
			if (string.IsNullOrEmpty(strNewSection))
			{
				MMMessageBox.Show(ApwDlgRes.ChangeSection_NEWID_ENTERNEWID, ApwDlgRes.Dialog_Title_LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation);
				return false;
			}            
			// The BX code for section names is:
			// INPUT_2 CHAR(1,36,8,0)?|SECTION| (A1, /1-9,A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,,,$,:,+,-/)
			
			if (strNewSection.Length > 0)
			{
                // The first character must be a letter or digit; later characters may also be ',',
                // '$', ':', '+' or '-'.
                if (!char.IsLetterOrDigit(strNewSection[0]))
				{
					MMMessageBox.Show(ApwDlgRes.ChangeSection_NEWID_LN, ApwDlgRes.Dialog_Title_LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation);
					return false;
				}

				char[] charArray = strNewSection.ToCharArray();
				for (int i = 1; i < charArray.Length; i++)
				{
					char ch = charArray[i];
					if ((!char.IsLetterOrDigit(ch)) && (ch != ',') && (ch != '$') && (ch != ':') && (ch != '+')
						 && (ch != '-') && (ch != '\r') && (ch != '\b'))
					{
						// Only the first invalid character is reported, then the check stops.
						MMMessageBox.Show(ApwDlgRes.ChangeSection_NEWID_INVALID + " '" + ch.ToString() + "' " +
							ApwDlgRes.ChangeSection_NEWID_ID, ApwDlgRes.Dialog_Title_LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Exclamation);
						isValid = false;
						break;
					}
				}
			}
			return isValid;
		}
	}
}
