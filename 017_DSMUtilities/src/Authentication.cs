using System;

namespace DSMUtilities
{
    /// <summary>
    /// The DSM user's sign-in state kept in the user file: whether DSM connects on start-up, whether the last
    /// authentication is still within the authentication period of the DRM, and the uses left past that period.
    /// </summary>
    public class Authentication
    {
        public static bool CheckConnectOnStartup(string userName)
        {
            bool connect;
            return bool.TryParse(Utilities.GetUserAttribute(userName, ServiceTools.DSM, "AutoConnect"), out connect) && connect;
        }

        /// <summary>True while the last DSM authentication lies within the user's authentication period (-1: no limit).</summary>
        public static bool CheckAuthenticationPeriod(string userName)
        {
            var period = Utilities.GetAuthenticationPeriod(userName);
            if (period == -1)
                return true;

            var lastAuthentication = Utilities.GetLastAuthenticationDate(userName, ServiceTools.DSM);
            return lastAuthentication.HasValue && DateTime.Now <= lastAuthentication.Value.AddDays(period);
        }

        public static int GetPastDueUses(string userName)
        {
            int uses;
            return int.TryParse(Utilities.GetUserAttribute(userName, ServiceTools.DSM, "PastDueUsesLeft"), out uses) ? uses : 0;
        }
    }
}
