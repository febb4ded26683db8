// Stand-in for the Parse SDK: ParseException and the server's error codes.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode
		{
			OtherCause = -1,
			ObjectNotFound = 101,
			InvalidClassName = 103,
			ScriptFailed = 141,
			UsernameMissing = 200,
			PasswordMissing = 201,
			UsernameTaken = 202,
			InvalidSessionToken = 209
		}

		public ParseException(ErrorCode code, string message) : base(message)
		{
			Code = code;
		}

		public ErrorCode Code { get; }
	}
}
