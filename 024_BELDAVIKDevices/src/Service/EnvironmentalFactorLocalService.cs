/*
 * Forwards environmental-factor lookups, per-device assignments and translations to a remote
 * process through one proxy. Reads run on the caller's thread and return their results directly.
 * Only the assignment is started on the thread pool and handed back as a task.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Threading.Tasks;
using DSMUtilities;

namespace BELDAVIK.Devices.Service;

public class EnvironmentalFactorLocalService : IEnvironmentalFactorLocalService
{
    /// <summary>
    /// Created once in the constructor and shared by every call below.
    /// </summary>
    private readonly IProxy<IEnvironmentalFactorProcess> _proxy;

    public EnvironmentalFactorLocalService()
    {
        _proxy = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
    }


    public IList<IEnvironmentalFactor> GetAll()
    {
        return _proxy.Call(x => x.GetAll());
    }

    public IEnvironmentalFactor Get(string code)
    {
        return _proxy.Call(x => x.Get(code));
    }

    public IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId)
    {
        return _proxy.Call(x => x.GetForDevice(deviceId));
    }

    public Task<long> AssignToDevice(long deviceId, Dictionary<string, bool> codeDeletedPairs)
    {
        // Task.Run keeps the remote assignment off the calling thread. The dictionary is passed
        // through unchanged, and the third argument is always false.
        return Task.Run(() => _proxy.Call(x => x.AssignToDevice(deviceId, codeDeletedPairs, false)));
    }

    public IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode,
        string twoLetterLanguageCode)
    {
        return _proxy.Call(x => x.GetTranslations(threeLetterLanguageCode, twoLetterLanguageCode));
    }
}
