/*
 * Wraps a test-load photo, kept as base64 text in Image.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class ArticlePhoto
    {
        /// <summary>
        /// base64EncodedImage
        /// </summary>
        public string Image { get; init; }
    }
}
