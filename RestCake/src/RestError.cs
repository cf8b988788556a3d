using System;
using System.Text;

namespace RestCake {
	/// <summary>
	/// Error object returned when a response fails, containing details.
	/// </summary>
	public class RestError {
		/// <summary>
		/// Indicates whether the response object is a RestError or not. Always true for this class.
		/// </summary>
		public bool IsRestError { get; private set; }
		/// <summary>
		/// The error message indicates the high level overview of the error.
		/// </summary>
		public string Message { get; private set; }
		/// <summary>
		/// The error details gives the technical details causing the error. The purpose is to support developers when diagnosing a failure. This might be empty.
		/// </summary>
		public string ErrorDetails { get; private set; }

		/// <summary>
		/// Message defaults to null but ErrorDetails to an empty string, so callers can rely on
		/// ErrorDetails being non-null here.
		/// </summary>
		public RestError() : this(null, "") { }
		public RestError(string message) : this(message, "") { }
		public RestError(string message, Exception ex) : this(message, GetErrorDetailsFromException(ex)) { }
		public RestError(string message, string errorDetails) {
			this.IsRestError = true;
			this.Message = message;
			this.ErrorDetails = errorDetails;
		}

		/// <summary>
		/// Builds the error details from the exception chain's types, messages and stack traces
		/// </summary>
		public static string GetErrorDetailsFromException(Exception ex) {
			StringBuilder sb = new StringBuilder();
			// Stamps local server time in the current culture's format, so the details text
			// differs between machines and is not meant to be parsed.
			sb.AppendLine(DateTime.Now.ToString());
			while (ex != null) {
				sb
					.AppendLine("Exception type: " + ex.GetType())
					.AppendLine("Message: " + ex.Message)
					.AppendLine("Stack trace:")
					.AppendLine(ex.StackTrace)
					.AppendLine();
				// Walks InnerException until null, so every level of the chain is written
				// outermost first, each block followed by a blank line.
				ex = ex.InnerException;
				if (ex != null) sb.AppendLine("Inner exception:");
			}
			return sb.ToString();
		}
	}
}
