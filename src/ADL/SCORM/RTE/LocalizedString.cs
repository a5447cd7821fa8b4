namespace ADL.SCORM.RTE
{
	/// <summary>
	/// A SCORM localized string: text with an optional leading {lang=xx} delimiter.
	/// </summary>
	public sealed class LocalizedString
	{
		private const string DelimiterStart = "{lang=";
		private string pText;
		private string pNonLocalizedString;

		public LocalizedString(string text)
		{
			Assert.ArgumentIsNotNull(text, "text");
			this.pText = text;
			this.pNonLocalizedString = text;

			int end = text.IndexOf('}');
			if (text.StartsWith(DelimiterStart) && end > DelimiterStart.Length)
			{
				this.pNonLocalizedString = text.Substring(end + 1);
			}
		}

		/// <summary>
		/// The text without its language delimiter.
		/// </summary>
		public string NonLocalizedString
		{
			get
			{
				return this.pNonLocalizedString;
			}
		}

		public override string ToString()
		{
			return this.pText;
		}
	}
}
