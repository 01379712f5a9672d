namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	using System.Windows;
	using BelneLia.LanroVex.UnmanagedWrapper;
	using BelneLia.LanroVex.Localization;
	using BelneLia.LanroVex.Infrastructure;
	using System.Text;

	/// <summary>
	/// This dialog sets up the CleanParametersDialog.
	/// </summary>
	public partial class CleanParametersDialog : Window
	{
		/// <summary>
		/// Set CLEAN_REGRESSED to 1.
		/// </summary>
		public static readonly int CLEAN_REGRESSED = 1;

		/// <summary>
		/// Set CLEAN_ESTIMATED to 2.
		/// </summary>
		public static readonly int CLEAN_ESTIMATED = 2;

		/// <summary>
		/// Set CLEAN_RETRIVED to 4.
		/// </summary>
		public static readonly int CLEAN_RETRIEVED = 4;

		/// <summary>
		/// Set CLEAN_PURGE_INCOMPLETE to 8.
		/// </summary>
		public static readonly int CLEAN_PURGE_INCOMPLETE = 8;

		/// <summary>
		/// Set CLEAN_ALL_PARAMETER to 16.
		/// </summary>
		public static readonly int CLEAN_ALL_PARAMETERS = 16;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNARYSCALAR to 32.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNARYSCALAR = 32;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNARYTDEP to 64.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNARYTDEP = 64;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_BINARYCALAR to 128.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_BINARYSCALAR = 128;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_BINARYTDEP to 256.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_BINARYTDEP = 256;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_PAIR to 512.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_PAIR = 512;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNIFUNARYSCALAR to 1024.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNIFUNARYSCALAR = 1024;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNIFBINARYSCALAR to 2048.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNIFBINARYSCALAR = 2048;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNIFBINARYTDEP to 4096.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNIFBINARYTDEP = 4096;

		/// <summary>
		/// Set CLEAN_EXCEPT_USER to 8192.
		/// </summary>
		public static readonly int CLEAN_EXCEPT_USER = 8192;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_ALL to the combination of all parameter type flags.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_ALL = CLEAN_PARAMTYPE_UNARYSCALAR |
		                                                 CLEAN_PARAMTYPE_UNARYTDEP |
		                                                 CLEAN_PARAMTYPE_BINARYSCALAR |
		                                                 CLEAN_PARAMTYPE_BINARYTDEP |
		                                                 CLEAN_PARAMTYPE_PAIR |
		                                                 CLEAN_PARAMTYPE_UNIFUNARYSCALAR |
		                                                 CLEAN_PARAMTYPE_UNIFBINARYSCALAR |
		                                                 CLEAN_PARAMTYPE_UNIFBINARYTDEP;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNARIES to a large number.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNARIES = CLEAN_PARAMTYPE_UNARYSCALAR |
		                                                     CLEAN_PARAMTYPE_UNARYTDEP;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_ALLCONVPARAMS to a large number.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_ALLCONVPARAMS = CLEAN_PARAMTYPE_UNARYSCALAR |
		    CLEAN_PARAMTYPE_UNARYTDEP | CLEAN_PARAMTYPE_BINARYSCALAR | CLEAN_PARAMTYPE_BINARYTDEP |
		    CLEAN_PARAMTYPE_PAIR;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_UNIFBINARIES to a large number.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_UNIFBINARIES =
		    CLEAN_PARAMTYPE_UNIFBINARYSCALAR |
		    CLEAN_PARAMTYPE_UNIFBINARYTDEP;

		/// <summary>
		/// Set CLEAN_PARAMTYPE_ALLUNIFACS to a large number.
		/// </summary>
		public static readonly int CLEAN_PARAMTYPE_ALLUNIFACS =
		    CLEAN_PARAMTYPE_UNIFUNARYSCALAR |
		    CLEAN_PARAMTYPE_UNIFBINARIES;

		/// <summary>
		/// Gets the clean richtype flag.
		/// </summary>
		public int CleanTypeFlags { get; private set; }

		/// <summary>  CleanParametersDialog
		/// Initializes a new instance of the <see cref="CleanParametersDialog"/> class.
		/// </summary>
		/// <param name="ownerWnd"> The owner window.</param>
		public CleanParametersDialog(Window ownerWnd = null)
		{
			this.InitializeComponent();
			this.Owner = ownerWnd;
			// Each checkbox starts from a stored setting, so its state reflects the last saved
			// choice rather than the dialog's own default.
			this.chkEstimated.IsChecked = SmgeHelper.Load_estimation_result_M != 0;
			this.chkRegressed.IsChecked = SmgeHelper.Load_reg_result_M != 0;
			this.chkRetrieved.IsChecked = SmgeHelper.Load_retrieved_result_M != 0;

			this.CleanTypeFlags = 0;
		}

		/// <summary>
		/// This method is invoked when the OK button button is pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Reset on each click so flags from an earlier attempt cannot carry over.
			this.CleanTypeFlags = 0;
			StringBuilder sb = new StringBuilder();

			string formatString = string.Empty;
			// IsChecked.Value would throw if a box were ever in the indeterminate (null) state;
			// the XAML does not enable three-state mode.
			if (this.radioCleanResults.IsChecked.Value)
			{
				if (this.chkEstimated.IsChecked.Value)
				{
					this.CleanTypeFlags |= CLEAN_ESTIMATED;
					formatString += this.chkEstimated.Content;
				}

				if (this.chkRegressed.IsChecked.Value)
				{
					this.CleanTypeFlags |= CLEAN_REGRESSED;
					if (!string.IsNullOrEmpty(formatString)) { formatString += ", "; }

					formatString += this.chkRegressed.Content;
				}

				if (this.chkRetrieved.IsChecked.Value)
				{
					this.CleanTypeFlags |= CLEAN_RETRIEVED;
					if (!string.IsNullOrEmpty(formatString)) { formatString += ", "; }

					// The retrieved item uses a resource string in the message instead of the
					// checkbox caption.
					formatString += ApwnResources.RetrivedFromEngine;
				}

				// If no checkbox is ticked, no flags are set and no message is built, so the
				// dialog closes with a true result and CleanTypeFlags stays 0.
				if (!string.IsNullOrEmpty(formatString))
				{
					sb.AppendFormat(ApwnResources.CleanResultsMsg, formatString);

					// The purge-incomplete flag is added to a results clean only when that setting
					// equals 1 and at least one result type was chosen.
					if (SmgeHelper.Purge_incomplete_params_M == 1)
					{
						this.CleanTypeFlags |= CLEAN_PURGE_INCOMPLETE;
					}
				}
			}
			else if (this.radioPurgeIncomplete.IsChecked.Value)
			{
				this.CleanTypeFlags |= CLEAN_PURGE_INCOMPLETE;
				sb.Append(ApwnResources.PurgeIncompMsg);
			}
			else if (this.radioClearAll.IsChecked.Value)
			{
				this.CleanTypeFlags |= CLEAN_ALL_PARAMETERS;
				sb.Append(ApwnResources.CleanAllParamMsg);
			}
			else if (this.radioClearExceptUSER.IsChecked.Value)
			{
				// This option also sets the retrieved flag, giving 8192 | 4 = 8196.
				this.CleanTypeFlags |= CLEAN_EXCEPT_USER | CLEAN_RETRIEVED;
				sb.Append(ApwnResources.CleanAllExceptUserMsg);
			}

			// Confirmation is asked only when a message was built; Cancel in the message box makes
			// the whole dialog return false.
			if (!string.IsNullOrEmpty(sb.ToString()))
			{
				sb.Append(System.Environment.NewLine);
				sb.Append(System.Environment.NewLine);
				sb.Append(ApwnResources.ContinueCleanParam);
				
				var result = MMMessageBox.Show(
					this,
					sb.ToString(),
					MMVersionHelper.MVGetI18nProductNameM(),
					MMMessageBoxButton.OKCancel,
					MMMessageBoxImage.Information);

				if (result == MMMessageBoxResult.Cancel)
				{
					this.DialogResult = false;
				}
				else
				{
					this.DialogResult = true;
				}
			}
			else
			{
				this.DialogResult = true;
			}

			this.Close();
		}

		/// <summary>
		/// This method is invoked when the Cancel button is pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}
	}
}
