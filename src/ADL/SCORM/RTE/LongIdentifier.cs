using System;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// A SCORM long identifier: up to 4000 characters with no white space.
	/// </summary>
	public sealed class LongIdentifier
	{
		private const int MaxLength = 4000;
		private string pValue;

		private LongIdentifier(string value)
		{
			this.pValue = value;
		}

		/// <summary>
		/// The prefix followed by a random part of sixteen hexadecimal digits.
		/// </summary>
		public static LongIdentifier CreateRandomLongIdentifier(string prefix)
		{
			return Parse(prefix + Guid.NewGuid().ToString("N").Substring(0, 16));
		}

		public static LongIdentifier Parse(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				throw new FormatException("A long identifier may not be empty.");
			}

			if (text.Length > MaxLength)
			{
				throw new FormatException("A long identifier may not be longer than " + MaxLength + " characters.");
			}

			foreach (char c in text)
			{
				if (char.IsWhiteSpace(c))
				{
					throw new FormatException("A long identifier may not hold white space.");
				}
			}

			return new LongIdentifier(text);
		}

		public override string ToString()
		{
			return this.pValue;
		}
	}
}
