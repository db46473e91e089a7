/*
 * Runs RestSharp requests so that transport-level failures arrive as exceptions rather than as a
 * response the caller has to inspect. The blocking and async variants use the same mapping, and
 * any other status is returned as is, whatever its HTTP status code.
 */
using System;
using System.Threading.Tasks;
using PRIRONOR.PDR.Client.Exceptions;
using RestSharp;

namespace PRIRONOR.PDR.Client.Impl
{
    public static class RestClientExtension
    {
        public static IRestResponse ExecuteWithErrorHandling(this IRestClient client, IRestRequest request)
        {
            var response = client.Execute(request);

            // Error rethrows the exception the client stored, and TimedOut keeps the client's
            // error message. None and Aborted raise new exceptions built without arguments.
            switch (response.ResponseStatus) {
                case ResponseStatus.None:
                    throw new InvalidOperationException();
                case ResponseStatus.Error:
                    throw response.ErrorException;
                case ResponseStatus.TimedOut:
                    throw new TimeoutException(response.ErrorMessage);
                case ResponseStatus.Aborted:
                    throw new OperationAbortedException();
                default:
                    return response;
            }
        }
        public static async Task<IRestResponse> ExecuteAsyncWithErrorHandling(this IRestClient client, IRestRequest request)
        {
            var response = await client.ExecuteTaskAsync(request);

            switch (response.ResponseStatus)
            {
                case ResponseStatus.None:
                    throw new InvalidOperationException();
                case ResponseStatus.Error:
                    throw response.ErrorException;
                case ResponseStatus.TimedOut:
                    throw new TimeoutException(response.ErrorMessage);
                case ResponseStatus.Aborted:
                    throw new OperationAbortedException();
                default:
                    return response;
            }
        }
    }
}
