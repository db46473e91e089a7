namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// The saved state of one field, read from a resumed document.
    /// </summary>
    public class DocGeneratorLoadedData
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public bool Enable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsLocked { get; set; }

        public bool IsPrintable { get; set; }

        public bool CaptureSignatureNow { get; set; }

        public bool CaptureSignatureLater { get; set; }

        public bool UseFSMSignature { get; set; }
    }
}
