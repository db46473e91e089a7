/*
 * Checks a package's name, version and service address, then builds an HTTP package id from them
 * whose address always ends in a slash.
 */
using System;

namespace PRIRONOR.PDR.Client.Impl
{
    public class HttpPackageIdFactory : IPackageIdFactory
    {
        public IPackageId CreatePackageId(string name, string version, Uri serviceUri)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(nameof(name));
            }

            if (string.IsNullOrEmpty(version)) {
                throw new ArgumentNullException(nameof(version));
            }

            if (serviceUri == null) {
                throw new ArgumentNullException(nameof(serviceUri));
            }

            if (!serviceUri.AbsoluteUri.EndsWith("/")) {
                // ReSharper disable once PossibleNullReferenceException
                serviceUri = new Uri(serviceUri.AbsoluteUri + "/");
            }

            return new HttpPackageId(name, version, serviceUri);
        }
    }
}
