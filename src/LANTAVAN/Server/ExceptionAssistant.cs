/*
 * Turns an AggregateException from a server call into a ServerResult that carries an error message
 * and a status code. A Parse error supplies its own message and numeric code, and any other inner
 * exception gives its message with status code "-1".
 */
using Parse;
using System;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;

namespace LANTAVAN.Server
{
    public class ExceptionAssistant
    {
        public ExceptionAssistant()
        {
        }

        public static ServerResult Validate(AggregateException exception)
        {
            ServerResult serverResult = new ServerResult();

            string error;
            string statusCode;

            try
            {
                // Only the first inner exception is examined. If it is not a ParseException, the
                // cast throws and the catch block handles it as a generic error.
                ParseException parseException = (ParseException)exception.InnerExceptions[0];
                error = parseException.Message;
                statusCode = parseException.Code.ToString();
            }
            catch
            {
                if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
                {
                    Debug.LogWarning("Server : Exception received " + exception.InnerExceptions[0].Message);
                }
                error = exception.InnerExceptions[0].Message;
                statusCode = "-1";
            }

            serverResult.error = error;
            serverResult.statusCode = statusCode;

            return serverResult;
        }
    }
}
