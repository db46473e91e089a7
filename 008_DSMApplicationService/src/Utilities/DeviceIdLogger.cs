/*
 * Logs device ids that can't be used: a null id is logged with its owning object serialized as
 * JSON, and a non-null id is checked through a device process proxy and logged if absent.
 */
using Castle.Core.Logging;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using Newtonsoft.Json;

namespace DSMApplication.Service.Utilities
{
    public static class DeviceIdLogger
    {
        public static void LogIfNull<T>(this long? deviceId, T deviceRelatedObject, ILogger logger)
        {
            if (deviceId == null)
            {
                // Ignoring reference loops lets objects that refer back to themselves serialize
                // instead of throwing.
                var serialized = JsonConvert.SerializeObject(deviceRelatedObject, Formatting.None,
                new JsonSerializerSettings()
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                });

                // Uses the runtime type when present; a null object falls back to the name of T.
                var objectTypeName = deviceRelatedObject == null ? typeof(T).Name : deviceRelatedObject.GetType().Name;

                logger.Info($"{objectTypeName} doesn't contain DeviceId value: {serialized}");
            }
        }

        public static void LogIfNotExist<T>(long? deviceId, T deviceRelatedObject, ILogger logger)
        {
            // Null ids skip the lookup; LogIfNull reports those.
            if (deviceId != null)
            {
                var exists =
                    Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(t => t.GetDeviceByServerIdExists(deviceId.Value));

                if (!exists)
                {
                    var objectTypeName = deviceRelatedObject == null ? typeof(T).Name : deviceRelatedObject.GetType().Name;
                    logger.Info($"DeviceId: {deviceId} retrived from {objectTypeName} doesn't exist in database");
                }
            }
        }


    }
}
