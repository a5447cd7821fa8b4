/*
 * Stores each cmi element as a string in one dictionary, checked against a static table that maps
 * every supported element name to its access mode. GetValue and SetValue refuse unknown names
 * before touching the values. SetValue also validates the text for its element before storing it,
 * so a rejected write keeps the old value. The constructor seeds the read-only elements and the
 * learner preferences. CourseDataManager keeps snapshots made by Copy and, on a resume, passes the
 * stored snapshot back in as the suspended attempt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The cmi data of one attempt: the SCORM 2004 elements this host supports, by element name
	/// and as read-only properties for the PropertyGrid. An element that has not been set reads
	/// as null.
	/// </summary>
	public class RuntimeDataModel : IRuntimeDataModel
	{
		private const int NoError = 0;
		private const int UndefinedElement = 401;
		/// <summary>
		/// Answered for an element that is defined and readable but has never been set.
		/// </summary>
		private const int ValueNotInitialized = 403;
		private const int ReadOnlyElement = 404;
		private const int WriteOnlyElement = 405;
		private const int TypeMismatch = 406;
		private const int ValueOutOfRange = 407;

		private const string ReadOnly = "RO";
		private const string WriteOnly = "WO";
		private const string ReadWrite = "RW";

		/// <summary>
		/// A name missing from this table answers 401 on both calls. Its mode decides whether a
		/// read is refused (WO gives 405) or a write is refused (RO gives 404).
		/// </summary>
		private static Dictionary<string, string> pAccess = new Dictionary<string, string>
		{
			{ "cmi._version", ReadOnly },
			{ "cmi.learner_id", ReadOnly },
			{ "cmi.learner_name", ReadOnly },
			{ "cmi.credit", ReadOnly },
			{ "cmi.mode", ReadOnly },
			{ "cmi.entry", ReadOnly },
			{ "cmi.location", ReadWrite },
			{ "cmi.suspend_data", ReadWrite },
			{ "cmi.completion_status", ReadWrite },
			{ "cmi.success_status", ReadWrite },
			{ "cmi.score.scaled", ReadWrite },
			{ "cmi.score.raw", ReadWrite },
			{ "cmi.score.min", ReadWrite },
			{ "cmi.score.max", ReadWrite },
			{ "cmi.exit", WriteOnly },
			{ "cmi.session_time", WriteOnly },
			{ "cmi.learner_preference.audio_level", ReadWrite },
			{ "cmi.learner_preference.language", ReadWrite },
			{ "cmi.learner_preference.delivery_speed", ReadWrite },
			{ "cmi.learner_preference.audio_captioning", ReadWrite }
		};

		/// <summary>
		/// Plain decimal with an optional minus sign and no exponent: "-0.5", "3." and ".25" match,
		/// while "1e3", "+1" and " 1" do not. This keeps out the signs, white space and exponents
		/// that NumberStyles.Float would accept.
		/// </summary>
		private static Regex pReal = new Regex(@"^-?(\d+(\.\d*)?|\.\d+)$");
		/// <summary>
		/// Duration with at least one part after "P" and after "T", and seconds with up to two
		/// decimals: "PT1H30M5.25S" matches, while "P", "PT" and "P1DT" do not.
		/// </summary>
		private static Regex pDuration = new Regex(@"^P(?=.)(\d+Y)?(\d+M)?(\d+D)?(T(?=.)(\d+H)?(\d+M)?(\d+(\.\d{1,2})?S)?)?$");
		/// <summary>
		/// Empty, or a 2–3 letter code (or i or x) followed by hyphen parts of 1–8 letters or
		/// digits: "en-US" matches, "english" does not.
		/// </summary>
		private static Regex pLanguage = new Regex(@"^(([a-zA-Z]{2,3}|i|x)(-[a-zA-Z0-9]{1,8})*)?$");

		/// <summary>
		/// Only elements that have been set have a key. A missing key is what GetValue reports as
		/// 403 and the properties as null.
		/// </summary>
		private Dictionary<string, string> pValues = new Dictionary<string, string>();

		//********************************************************************************
		// Function: RuntimeDataModel
		//
		// Purpose: 
		//	Starts the data of a new attempt for the given learner, with the learner
		// preferences of LearnerPreferences.Default. When the attempt resumes a suspended
		// one, that attempt's location and suspend data carry over.
		//********************************************************************************
		public RuntimeDataModel(LongIdentifier learnerId, LocalizedString learnerName, string entry, RuntimeDataModel suspended)
		{
			LearnerPreferences preferences = LearnerPreferences.Default;

			this.pValues["cmi._version"] = "1.0";
			this.pValues["cmi.learner_id"] = learnerId.ToString();
			this.pValues["cmi.learner_name"] = learnerName.ToString();
			this.pValues["cmi.credit"] = "credit";
			this.pValues["cmi.mode"] = "normal";
			// Comes from CourseDataManager.BeginAttempt: "ab-initio" on the first attempt,
			// "resume" after a suspend, otherwise empty.
			this.pValues["cmi.entry"] = entry;
			this.pValues["cmi.completion_status"] = "unknown";
			this.pValues["cmi.success_status"] = "unknown";
			// Written with the invariant culture so they match the form Validate accepts, e.g. 1.5
			// as "1.5", never "1,5".
			this.pValues["cmi.learner_preference.audio_level"] = preferences.AudioLevel.ToString(CultureInfo.InvariantCulture);
			this.pValues["cmi.learner_preference.language"] = preferences.Language;
			this.pValues["cmi.learner_preference.delivery_speed"] = preferences.DeliverySpeed.ToString(CultureInfo.InvariantCulture);
			this.pValues["cmi.learner_preference.audio_captioning"] = preferences.AudioCaptioning.ToString(CultureInfo.InvariantCulture);

			// Only location and suspend data carry over. If the suspended attempt never set them,
			// the keys hold null and still read as 403.
			if (suspended != null)
			{
				this.pValues["cmi.location"] = suspended.Location;
				this.pValues["cmi.suspend_data"] = suspended.SuspendData;
			}
		}

		/// <summary>
		/// Used by Copy: clones the dictionary, so later writes to either model leave the other
		/// unchanged.
		/// </summary>
		private RuntimeDataModel(Dictionary<string, string> values)
		{
			this.pValues = new Dictionary<string, string>(values);
		}

		public string GetValue(string element, out int errorCode)
		{
			string access;
			string value = null;

			// Checks run in this order: unknown 401, write-only 405, unset 403. For example,
			// cmi.exit answers 405 even after it was set.
			if (element == null || !pAccess.TryGetValue(element, out access))
			{
				errorCode = UndefinedElement;
			}
			else if (access == WriteOnly)
			{
				errorCode = WriteOnlyElement;
			}
			else if ((value = this.Get(element)) == null)
			{
				errorCode = ValueNotInitialized;
			}
			else
			{
				errorCode = NoError;
			}

			// A failed read still answers an empty string, never null.
			return value ?? string.Empty;
		}

		public int SetValue(string element, string value)
		{
			string access;

			if (element == null || !pAccess.TryGetValue(element, out access))
			{
				return UndefinedElement;
			}

			if (access == ReadOnly)
			{
				return ReadOnlyElement;
			}

			// A null value is treated as empty, so for cmi.exit it is accepted as the empty token.
			int errorCode = Validate(element, value ?? string.Empty);
			if (errorCode == NoError)
			{
				this.pValues[element] = value ?? string.Empty;
			}

			return errorCode;
		}

		/// <summary>
		/// The snapshot CourseDataManager.Store keeps, so stored data does not follow later writes
		/// to the live attempt.
		/// </summary>
		internal RuntimeDataModel Copy()
		{
			return new RuntimeDataModel(this.pValues);
		}

		private string Get(string element)
		{
			string value;
			this.pValues.TryGetValue(element, out value);
			return value;
		}

		/// <summary>
		/// Answers 406 for text of the wrong form, and 407 only for a well-formed real outside its
		/// range.
		/// </summary>
		private static int Validate(string element, string value)
		{
			switch (element)
			{
				case "cmi.location":
					// Lengths are counted in UTF-16 characters.
					return value.Length <= 1000 ? NoError : TypeMismatch;
				case "cmi.suspend_data":
					return value.Length <= 64000 ? NoError : TypeMismatch;
				case "cmi.completion_status":
					return Vocabulary(value, "completed", "incomplete", "not attempted", "unknown");
				case "cmi.success_status":
					return Vocabulary(value, "passed", "failed", "unknown");
				case "cmi.exit":
					return Vocabulary(value, "time-out", "suspend", "logout", "normal", "");
				case "cmi.session_time":
					return pDuration.IsMatch(value) ? NoError : TypeMismatch;
				case "cmi.score.scaled":
					// For example, "0.8" passes, "1.5" answers 407 and "abc" answers 406.
					// EndAttempt parses the stored text into the objective's normalized measure.
					return Real(value, -1, 1);
				case "cmi.learner_preference.audio_level":
				case "cmi.learner_preference.delivery_speed":
					// Zero and up: "-0.5" is well formed but answers 407.
					return Real(value, 0, double.MaxValue);
				case "cmi.learner_preference.language":
					return pLanguage.IsMatch(value) ? NoError : TypeMismatch;
				case "cmi.learner_preference.audio_captioning":
					// Matched as exact text, so "1.0" answers 406.
					return Vocabulary(value, "-1", "0", "1");
				default: // cmi.score.raw, .min and .max
					return Real(value, double.MinValue, double.MaxValue);
			}
		}

		private static int Vocabulary(string value, params string[] tokens)
		{
			// Exact, case-sensitive match: "Completed" answers 406.
			return Array.IndexOf(tokens, value) >= 0 ? NoError : TypeMismatch;
		}

		private static int Real(string value, double min, double max)
		{
			double number;
			if (!pReal.IsMatch(value) || !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return TypeMismatch;
			}

			// Both bounds are inclusive: -1 and 1 pass for the scaled score.
			return number >= min && number <= max ? NoError : ValueOutOfRange;
		}

		public string Version
		{
			get
			{
				return this.Get("cmi._version");
			}
		}

		public string LearnerId
		{
			get
			{
				return this.Get("cmi.learner_id");
			}
		}

		public string LearnerName
		{
			get
			{
				return this.Get("cmi.learner_name");
			}
		}

		public string Credit
		{
			get
			{
				return this.Get("cmi.credit");
			}
		}

		public string Mode
		{
			get
			{
				return this.Get("cmi.mode");
			}
		}

		public string Entry
		{
			get
			{
				return this.Get("cmi.entry");
			}
		}

		public string Location
		{
			get
			{
				return this.Get("cmi.location");
			}
		}

		public string SuspendData
		{
			get
			{
				return this.Get("cmi.suspend_data");
			}
		}

		public string CompletionStatus
		{
			get
			{
				return this.Get("cmi.completion_status");
			}
		}

		public string SuccessStatus
		{
			get
			{
				return this.Get("cmi.success_status");
			}
		}

		/// <summary>
		/// Kept as text. EndAttempt parses it only when it is not null.
		/// </summary>
		public string ScoreScaled
		{
			get
			{
				return this.Get("cmi.score.scaled");
			}
		}

		public string ScoreRaw
		{
			get
			{
				return this.Get("cmi.score.raw");
			}
		}

		public string ScoreMin
		{
			get
			{
				return this.Get("cmi.score.min");
			}
		}

		public string ScoreMax
		{
			get
			{
				return this.Get("cmi.score.max");
			}
		}

		/// <summary>
		/// Unlike GetValue, this reads the write-only element. EndAttempt compares it with
		/// "suspend" to mark the activity suspended.
		/// </summary>
		public string Exit
		{
			get
			{
				return this.Get("cmi.exit");
			}
		}

		public string SessionTime
		{
			get
			{
				return this.Get("cmi.session_time");
			}
		}

		public string AudioLevel
		{
			get
			{
				return this.Get("cmi.learner_preference.audio_level");
			}
		}

		public string Language
		{
			get
			{
				return this.Get("cmi.learner_preference.language");
			}
		}

		public string DeliverySpeed
		{
			get
			{
				return this.Get("cmi.learner_preference.delivery_speed");
			}
		}

		public string AudioCaptioning
		{
			get
			{
				return this.Get("cmi.learner_preference.audio_captioning");
			}
		}
	}
}
