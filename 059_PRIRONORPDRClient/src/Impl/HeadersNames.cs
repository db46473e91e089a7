namespace PRIRONOR.PDR.Client.Impl
{
  /// <summary>
  /// Holds the standard HTTP Content-Length and Content-MD5 header names as shared constants.
  /// </summary>
  public static class HeadersNames
  {
    public const string ContentLength = "Content-Length";

    public const string ContentMd5 = "Content-MD5";
  }
}
