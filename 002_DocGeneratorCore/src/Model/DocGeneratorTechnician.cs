using System;
using DocGenerator.Core.Common;

namespace DocGenerator.Core.Model
{
    /// <summary>
    /// The technician running the DocGenerator, read once from the DSM user through the
    /// utilities wrapper: number, name and default signature image.
    /// </summary>
    public static class DocGeneratorTechnician
    {
        public static string TechnicianNumber { get; set; }

        public static string TechnicianName { get; set; }

        public static byte[] DefaultSignature { get; set; }

        /// <summary>
        /// With reload false, attributes already read are kept.
        /// </summary>
        public static void InitAttributes(bool reload)
        {
            if (!reload && TechnicianNumber != null)
                return;
            var wrapper = Proxy.Current.Factory.CreateProxy<IDsmUtilitiesWrapper>();
            TechnicianNumber = wrapper.Call(x => x.GetDsmUserName());
            TechnicianName = wrapper.Call(x => x.GetUserAttributeFromDrm(TechnicianNumber, "Name"));
            var signature = wrapper.Call(x => x.GetUserAttributeFromDrm(TechnicianNumber, "Signature"));
            DefaultSignature = string.IsNullOrEmpty(signature) ? null : Convert.FromBase64String(signature);
        }
    }
}
