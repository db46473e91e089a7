using System;
using System.ServiceModel;

namespace DSMApplication.Service.V1
{
    /// <summary>
    /// Runs a validation token call so that its failure reaches the WCF client as a fault: a fault
    /// passes unchanged, any other exception becomes a fault with its message.
    /// </summary>
    public static class ValidationTokenWrapper
    {
        public static T WrapWithFault<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new FaultException(exception.Message);
            }
        }

        public static void WrapWithFault(Action action)
        {
            WrapWithFault<object>(() =>
            {
                action();
                return null;
            });
        }
    }
}
