/*
 * Turns the user's start time, sample rate and optional tag into a mission configuration for a
 * connected device. The controls are bound to saved settings, so edits to the settings and to
 * numTag move through those bindings. After programming, the tag advances only if auto-increment
 * is on and the device reports it was missioned. A half-second timer shows a warning while the
 * chosen start is already past.
 */
using RapidButton.UI;
using System;
using System.Windows.Forms;

namespace RapidButton
{
	public partial class ccMissionPanel : UserControl, IMissionConfiguration
	{
		public ccMissionPanel()
		{
			InitializeComponent();
			// The start time comes from saved settings and may be stale, so it is moved forward to
			// now in the settings, which the binding puts into the picker once it is active.
			if (dtpStartMissionTime.Value < DateTime.Now)
				Properties.Settings.Default.StartTime = DateTime.Now;
			UpdateControls();
		}

		void UpdateControls()
		{
			bool tagEnabled = chkUseTag.Checked;
			txtTagPrefix.Enabled = tagEnabled;
			txtTagSuffix.Enabled = tagEnabled;
			numTag.Enabled = tagEnabled;
			bttnNextTag.Enabled = tagEnabled;
			bttnPreviousTag.Enabled = tagEnabled;
			chkAutoIncrementTag.Enabled = tagEnabled;
		}

		/// <summary>
		/// The sample rate is read as minutes, so a value of 5 gives a five-minute interval;
		/// without a tag, the descriptor turns off writing mission info.
		/// </summary>
		public ButtonInterface.MissionConfiguration CreateMissionConfiguration(long lConnectedDevice)
		{
			DateTime StartTime = GetStartTime();

			ButtonInterface.MissionDescriptor md;

			if (chkUseTag.Checked)
			{
				md = new ButtonInterface.MissionDescriptor(GetMissionTag());
			}
			else
			{
				md = new ButtonInterface.MissionDescriptor(bWriteMissionInfo: false);
			}

			return new ButtonInterface.MissionConfiguration(lConnectedDevice, StartTime, TimeSpan.FromMinutes((double)numSampleRate.Value), md);
		}

		public void ProgrammingComplete(ButtonInterface.MissioningRecord mr)
		{
			var bSuccess = mr.IsMissioned;
			// The maximum check keeps the increment inside the control's range.
			if (chkAutoIncrementTag.Checked && numTag.Value < numTag.Maximum && bSuccess)
				numTag.Value += 1;
		}

		private DateTime GetStartTime()
		{
			// Marking the picker's value as local time keeps comparisons with DateTime.Now and the
			// configured start on wall-clock time.
			return DateTime.SpecifyKind(dtpStartMissionTime.Value, DateTimeKind.Local);
		}
		private string GetMissionTag()
		{
			// For example, prefix "A", value 7 and suffix "-x" give "A7-x".
			return $"{txtTagPrefix.Text}{numTag.Value}{txtTagSuffix.Text}";
		}

		private void bttnNextTag_Click(object sender, EventArgs e)
		{
			if (numTag.Value < numTag.Maximum)
			{
				numTag.Value += 1;
			}
		}

		private void bttnPreviousTag_Click(object sender, EventArgs e)
		{
			if (numTag.Value > numTag.Minimum)
			{
				numTag.Value -= 1;
			}
		}

		private void tmrUpdateStartIndicator_Tick(object sender, EventArgs e)
		{
			DateTime StartTime = GetStartTime();
			bool bStartInPast = DateTime.Now > StartTime;
			lblStartInPast.Visible = bStartInPast;
		}

		private void chkUseTag_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		public bool CanCreateMissionConfiguration(long lConnectedDevice)
		{
			return true;
		}
	}
}
