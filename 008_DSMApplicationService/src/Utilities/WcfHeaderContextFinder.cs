using System.Collections;
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Impl;

namespace DSMApplication.Service.Utilities
{
    /// <summary>
    /// Finds the validation token a client sent with the current WCF call: the value of every
    /// incoming message header with the token's name and namespace. Outside a WCF call it finds
    /// nothing.
    /// </summary>
    public class WcfHeaderContextFinder : IValidationTokenContextFinder
    {
        public IEnumerable FindTokenContext()
        {
            var headers = OperationContext.Current?.IncomingMessageHeaders;
            if (headers == null)
            {
                yield break;
            }

            for (var i = 0; i < headers.Count; i++)
            {
                var header = headers[i];
                if (header.Name == BaseValidationToken.DefaultName && header.Namespace == BaseValidationToken.DefaultNamespace)
                {
                    yield return headers.GetHeader<string>(i);
                }
            }
        }
    }
}
