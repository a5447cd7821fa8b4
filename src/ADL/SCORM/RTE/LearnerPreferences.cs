/*
 * Holds four learner preference values in one process-wide instance. The RuntimeDataModel
 * constructor reads Default and copies each value as text into the new attempt's data, so a change
 * made here reaches only attempts begun after it.
 */
namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The learner preferences that each new attempt starts from. Tools > Preferences edits the
	/// one Default instance.
	/// </summary>
	public class LearnerPreferences
	{
		private static LearnerPreferences pDefault = new LearnerPreferences();
		/// <summary>
		/// Starting values: audio level and delivery speed 1, language empty, captioning 0. Each
		/// one passes the checks RuntimeDataModel.SetValue applies to the same element.
		/// </summary>
		private double pAudioLevel = 1;
		private string pLanguage = string.Empty;
		private double pDeliverySpeed = 1;
		private int pAudioCaptioning = 0;

		public static LearnerPreferences Default
		{
			get
			{
				return pDefault;
			}
		}

		public double AudioLevel
		{
			get
			{
				return this.pAudioLevel;
			}
			set
			{
				this.pAudioLevel = value;
			}
		}

		public string Language
		{
			get
			{
				return this.pLanguage;
			}
			set
			{
				this.pLanguage = value;
			}
		}

		public double DeliverySpeed
		{
			get
			{
				return this.pDeliverySpeed;
			}
			set
			{
				this.pDeliverySpeed = value;
			}
		}

		public int AudioCaptioning
		{
			get
			{
				return this.pAudioCaptioning;
			}
			set
			{
				this.pAudioCaptioning = value;
			}
		}
	}
}
