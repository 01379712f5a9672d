namespace BelneLia.LanroVex
{
	/// <summary>
	/// Used by IViewController to indicate how the view should be
	/// activated with respect to form type (input, results) matching.
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// AutoDetect picks the form by the current form type, not a fixed input or results form.
		/// </summary>
		AutoDetect,	// Change back into LanroVex to activate a form matching current form type
		InputForm, // Activate a "non-ambiguous" InputForm (not MAIN1 or BLKSETUP1)
		ResultsForm // Activate a ResultsForm (not SENSSETUP1 or OPTSETUP1)
	}
}
