/*
 * Carries out the eight SCORM 2004 run-time calls for one attempt against a runtime data model,
 * gated by a three-state session: not initialized, running and terminated. Each session-gated call
 * first runs CheckSession, which always overwrites the last error and diagnostic. GetLastError and
 * GetDiagnostic therefore report the outcome of the most recent such call. Reads and writes go to
 * the data model, while Commit and termination hand the data to the course data manager. State
 * changes are published through StateChanged, and every public call ends in Log, which returns the
 * result string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ADL.Diagnostics;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// The SCORM 2004 run-time API of one attempt, as the SCO reaches it through the browser's
	/// window.external. Strings go in and out as the standard says; every call is logged.
	/// </summary>
	[ComVisible(true)]
	public class ScormApi : IEventLogEventSource
	{
		private const int GeneralArgumentError = 201;

		/// <summary>
		/// SetError indexes this table directly, so any nonzero code the data model returns must be
		/// a key here or SetError throws KeyNotFoundException.
		/// </summary>
		private static Dictionary<int, string> pErrorStrings = new Dictionary<int, string>
		{
			{ 0, "No Error" },
			{ 101, "General Exception" },
			{ 103, "Already Initialized" },
			{ 104, "Content Instance Terminated" },
			{ 112, "Termination Before Initialization" },
			{ 113, "Termination After Termination" },
			{ 122, "Retrieve Data Before Initialization" },
			{ 123, "Retrieve Data After Termination" },
			{ 132, "Store Data Before Initialization" },
			{ 133, "Store Data After Termination" },
			{ 142, "Commit Before Initialization" },
			{ 143, "Commit After Termination" },
			{ 201, "General Argument Error" },
			{ 401, "Undefined Data Model Element" },
			{ 403, "Data Model Element Value Not Initialized" },
			{ 404, "Data Model Element Is Read Only" },
			{ 405, "Data Model Element Is Write Only" },
			{ 406, "Data Model Element Type Mismatch" },
			{ 407, "Data Model Element Value Out Of Range" }
		};

		private RuntimeDataModel pData;
		private CourseDataManager pCourseDataManager;
		private Activity pActivity;
		private ApiSessionState pState = ApiSessionState.NotInitialized;
		/// <summary>
		/// Zero means the last call succeeded, and Result turns it into "true" or "false".
		/// </summary>
		private int pLastError = 0;
		private string pDiagnostic = string.Empty;

		internal event EventHandler<ApiStateChangeEventArgs> StateChanged;

		internal ScormApi(RuntimeDataModel data, CourseDataManager courseDataManager, Activity activity)
		{
			this.pData = data;
			this.pCourseDataManager = courseDataManager;
			this.pActivity = activity;
		}

		public string DisplayName
		{
			get
			{
				return "SCORM API";
			}
		}

		internal ApiSessionState State
		{
			get
			{
				return this.pState;
			}
		}

		public string Initialize(string parameter)
		{
			// Only NotInitialized passes, so a second Initialize gets 103 and one after Terminate
			// gets 104; the && keeps CheckParameter from overwriting a session error.
			if (this.CheckSession(0, 103, 104) && this.CheckParameter(parameter))
			{
				this.ChangeState(ApiSessionState.Running);
			}

			return this.Log("Initialize", this.pLastError != 0, this.Result(), parameter);
		}

		public string Terminate(string parameter)
		{
			if (this.CheckSession(112, 0, 113) && this.CheckParameter(parameter))
			{
				// EndSession ends the attempt in the course data manager and moves to Terminated,
				// which raises StateChanged.
				this.EndSession();
			}

			return this.Log("Terminate", this.pLastError != 0, this.Result(), parameter);
		}

		public string GetValue(string element)
		{
			// Stays empty when the session check fails, so a refused GetValue returns "" with the
			// error set.
			string value = string.Empty;

			if (this.CheckSession(122, 0, 123))
			{
				int errorCode;
				value = this.pData.GetValue(element, out errorCode);
				// The data model's code is recorded even when 0; a nonzero one puts the element in
				// the diagnostic, e.g. 401 gives "Undefined Data Model Element: cmi.foo".
				this.SetError(errorCode, element);
			}

			return this.Log("GetValue", this.pLastError != 0, value, element);
		}

		public string SetValue(string element, string value)
		{
			if (this.CheckSession(132, 0, 133))
			{
				// The diagnostic carries element and value, e.g. "cmi.location = '5'".
				this.SetError(this.pData.SetValue(element, value), element + " = '" + value + "'");
			}

			return this.Log("SetValue", this.pLastError != 0, this.Result(), element, value);
		}

		public string Commit(string parameter)
		{
			if (this.CheckSession(142, 0, 143) && this.CheckParameter(parameter))
			{
				// Stores the data without ending the attempt, so the session stays Running.
				this.pCourseDataManager.Store(this.pActivity, this.pData);
			}

			return this.Log("Commit", this.pLastError != 0, this.Result(), parameter);
		}

		public string GetLastError()
		{
			// Reads the error without changing it, so repeated calls return the same code.
			return this.Log("GetLastError", false, this.pLastError.ToString());
		}

		public string GetErrorString(string errorCode)
		{
			string text;
			int code;

			// A non-numeric or unknown code yields "".
			if (!int.TryParse(errorCode, out code) || !pErrorStrings.TryGetValue(code, out text))
			{
				text = string.Empty;
			}

			return this.Log("GetErrorString", false, text, errorCode);
		}

		/// <summary>
		/// Details of the last error for its own code (or ""), else the error string of the code.
		/// </summary>
		public string GetDiagnostic(string errorCode)
		{
			string text;
			int code;

			// After a 401, GetDiagnostic("") or GetDiagnostic("401") returns the detail, while
			// GetDiagnostic("403") returns that code's string; with no error the diagnostic is
			// empty, so "" falls through to "".
			if ((errorCode == string.Empty || errorCode == this.pLastError.ToString()) && this.pDiagnostic.Length > 0)
			{
				text = this.pDiagnostic;
			}
			else if (!int.TryParse(errorCode, out code) || !pErrorStrings.TryGetValue(code, out text))
			{
				text = string.Empty;
			}

			return this.Log("GetDiagnostic", false, text, errorCode);
		}

		//********************************************************************************
		// Function: EndSession
		//
		// Purpose: 
		//	Stores the attempt's data, ends the attempt in the tracking data and terminates
		// the session. The host calls it for a SCO that did not terminate itself.
		//********************************************************************************
		internal void EndSession()
		{
			// This guard means the host's call after the SCO's own Terminate does not end the
			// attempt twice.
			if (this.pState != ApiSessionState.Terminated)
			{
				this.pCourseDataManager.EndAttempt(this.pActivity, this.pData);
				this.ChangeState(ApiSessionState.Terminated);
			}
		}

		/// <summary>
		/// Callers pass the code for each state, with 0 where the call is allowed; the method
		/// returns true only when that code is 0.
		/// </summary>
		private bool CheckSession(int notInitializedError, int runningError, int terminatedError)
		{
			switch (this.pState)
			{
				case ApiSessionState.NotInitialized:
					this.SetError(notInitializedError, "The session has not been initialized.");
					break;
				case ApiSessionState.Running:
					this.SetError(runningError, "The session is already initialized.");
					break;
				default:
					this.SetError(terminatedError, "The session has been terminated.");
					break;
			}

			return this.pLastError == 0;
		}

		private bool CheckParameter(string parameter)
		{
			// Null also differs from string.Empty and gets 201.
			if (parameter != string.Empty)
			{
				this.SetError(GeneralArgumentError, "The parameter must be an empty string.");
			}

			return this.pLastError == 0;
		}

		private void SetError(int errorCode, string diagnostic)
		{
			this.pLastError = errorCode;
			this.pDiagnostic = errorCode == 0 ? string.Empty : pErrorStrings[errorCode] + ": " + diagnostic;
		}

		private string Result()
		{
			return this.pLastError == 0 ? "true" : "false";
		}

		private void ChangeState(ApiSessionState state)
		{
			// The state is set before handlers run, so a handler that reads State sees the new
			// one.
			this.pState = state;
			if (this.StateChanged != null)
			{
				this.StateChanged(this, new ApiStateChangeEventArgs(state));
			}
		}

		//********************************************************************************
		// Function: Log
		//
		// Purpose: 
		//	Logs a call with its parameters and result as arguments, as a warning when the
		// call failed, and hands the result back.
		//********************************************************************************
		private string Log(string call, bool failed, string result, params string[] parameters)
		{
			// The result is appended last, so the log arguments are the parameters followed by the
			// result.
			List<string> arguments = new List<string>(parameters);
			arguments.Add(result);

			if (failed)
			{
				LOG.Warn(this, call, arguments.ToArray());
			}
			else
			{
				LOG.Info(this, call, arguments.ToArray());
			}

			return result;
		}
	}
}
