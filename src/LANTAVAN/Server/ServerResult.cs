/*
 * Result types for server calls. ServerResult carries a success flag, a status code and an error,
 * and ServerResult<T> adds a payload. Each type can take its values from the other. Going to the
 * generic form takes the payload as an argument or resets it to default, and going to the plain
 * form drops the payload.
 */
namespace LANTAVAN.Server
{
    public class ServerResult<T> {
        public bool isSuccessful;
        public T payload;
        public string statusCode;
        public string error;

        public ServerResult()
        {
        }

        public ServerResult(bool resultIsSuccessful, T resultPayload, string resultStatusCode = "", string resultError = "")
        {
            isSuccessful = resultIsSuccessful;
            payload = resultPayload;
            statusCode = resultStatusCode;
            error = resultError;
        }

        /// <summary>
        /// Copies the plain result's flag, status and error, and attaches rPayload, which is
        /// default(T) when omitted.
        /// </summary>
        public ServerResult(ServerResult result, T rPayload = default(T))
        {
            isSuccessful = result.isSuccessful;
            payload = rPayload;
            statusCode = result.statusCode;
            error = result.error;
        }

        /// <summary>
        /// Resets payload to default(T), so a result converted from a failure never keeps an
        /// earlier payload.
        /// </summary>
        public void Populate(ServerResult result)
        {
            isSuccessful = result.isSuccessful;
            payload = default(T);
            statusCode = result.statusCode;
            error = result.error;
        }
    }

    public class ServerResult
    {
        public bool isSuccessful;
        public string statusCode;
        public string error;

        public ServerResult()
        {
        }

        public ServerResult(bool resultIsSuccessful, string resultStatusCode = "", string resultError = "")
        {
            isSuccessful = resultIsSuccessful;
            statusCode = resultStatusCode;
            error = resultError;
        }

        /// <summary>
        /// Returns this, so the conversion can be used as an expression. The payload is not carried
        /// over.
        /// </summary>
        public ServerResult Populate<T>(ServerResult<T> result)
        {
            isSuccessful = result.isSuccessful;
            statusCode = result.statusCode;
            error = result.error;
            return this;
        }
    }
}
