using System;

namespace RapidButton.Dialog
{
	/// <summary>
	/// A page that frmRemind hosts: it shows the trial state and raises an event for each choice
	/// the user makes.
	/// </summary>
	public interface IReminderPage
	{
		int TrialLength { get; set; }
		/// <summary>
		/// Zero or less shows the trial as ended.
		/// </summary>
		int Remaining { get; set; }
		bool ExtendedTrial { get; set; }
		bool HasSignedUpForNewsletter { get; set; }

		void SetFocus();

		event EventHandler BuyNow;
		event EventHandler RequestTrialExtension;
		event EventHandler EnterLicense;
		event EventHandler Continue;
		event EventHandler<ZENVAREL.EventValueArgs<ZENVAREL.Services.Subscriber>> Subscribe;
		event EventHandler<ZENVAREL.EventValueArgs<Uri>> VisitWebsite;
	}
}
