using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using Castle.Components.DictionaryAdapter;

namespace PRIRONOR.CastleWindsor.Extensions.Config
{
    /// <summary>
    /// Reads a settings interface from a set of key/value pairs: each property reads the value stored under its
    /// name, converted to the property's type. The values are read when a property is read, not copied.
    /// </summary>
    public sealed class SettingsAdapter
    {
        public static readonly SettingsAdapter Instance = new SettingsAdapter();

        private readonly DictionaryAdapterFactory _factory = new DictionaryAdapterFactory();

        private SettingsAdapter()
        {
        }

        public TSettings ReadSettingsFromAppSettings<TSettings>() where TSettings : class =>
            ReadSettings<TSettings>(ConfigurationManager.AppSettings);

        public TSettings ReadSettings<TSettings>(IDictionary values) where TSettings : class
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            return _factory.GetAdapter<TSettings>(values);
        }

        public TSettings ReadSettings<TSettings>(NameValueCollection values) where TSettings : class
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            return _factory.GetAdapter<TSettings>(values);
        }
    }
}
