using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALTEMEX.WPF.Core.DataModels
{
    /// <summary>
    /// Small helpers for the data models.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The text of the value's DescriptionAttribute, or the value's name when it has none.
        /// Called as Helpers.GetDescription; as an extension VALTEMEX.Core.EnumExtensions.GetDescription does the same.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }

        /// <summary>
        /// Marks the call under key as pending (done false) or finished (done true) in status; once
        /// every call in status has finished, runs complete when one is given. Callbacks may come
        /// from several threads, so the dictionary is locked.
        /// </summary>
        public static void UpdateStatus(string key, bool done, IDictionary<string, bool> status, Action complete)
        {
            bool allDone;
            lock (status)
            {
                status[key] = done;
                allDone = status.Values.All(x => x);
            }

            if (allDone)
            {
                complete?.Invoke();
            }
        }
    }
}
