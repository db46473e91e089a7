/*
 * Turns a technician's content stream into an XDocument. The configured EncryptionMode picks one
 * of two routes: parse the stream as XML, or read all of it as text, decrypt it and parse the
 * result. AutoDetect tries plain parsing first and falls back to decryption on an XmlException.
 * Every attempt asks IXmlContentReader for a new stream and disposes it afterwards.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    /// <summary>
    /// Settings XDocument reader.
    /// </summary>
    public class SettingsXmlReader : ISettingsXmlReader
    {
        private readonly IXmlContentReader _xmlContentReader;
        /// <summary>
        /// Fixed at construction, so every call uses the same mode.
        /// </summary>
        private readonly EncryptionMode _encryptionMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsXmlReader"/> class. 
        /// </summary>
        /// <param name="xmlContentReader">Xml content reader implementation</param>
        /// <param name="encryptionMode">Encryption mode</param>
        public SettingsXmlReader(IXmlContentReader xmlContentReader, EncryptionMode encryptionMode)
        {
            _xmlContentReader = xmlContentReader ?? throw new ArgumentNullException(nameof(xmlContentReader));
            _encryptionMode = encryptionMode;
        }

        /// <summary>
        /// Tries to read encrypted or plain settings xml file
        /// </summary>
        /// <param name="technicianId">Technician id</param>
        /// <returns>An instance of <see cref="XDocument"/> representing settings xml file</returns>
        public XDocument ReadTechnicianSettings(string technicianId)
        {
            // Only Encrypted and Plain return here. AutoDetect, or any other value of the enum
            // type, falls through to detection.
            switch (_encryptionMode)
            {
                case EncryptionMode.Encrypted:
                    return ReadEncryptedTechnicianSettings(technicianId);
                case EncryptionMode.Plain:
                    return ReadPlainSettings(technicianId);
            }

            // auto detection
            Log.Debug("Trying to auto detect plain/encrypted settings xml for {technicianId}", technicianId);
            // Only XmlException triggers the fallback; I/O or mapping errors from the plain
            // attempt propagate without trying decryption. The fallback opens the content again,
            // so the content reader is called twice.
            try
            {
                return ReadPlainSettings(technicianId);
            }
            catch (XmlException)
            {
                return ReadEncryptedTechnicianSettings(technicianId);
            }
        }

        private XDocument ReadEncryptedTechnicianSettings(string technicianId)
        {
            Log.Debug("Loading settings in encrypted Xml for technician {technicianId}", technicianId);

            using (var xmlDataStream = _xmlContentReader.ReadXml(technicianId))
            using (var streamReader = new StreamReader(xmlDataStream))
            {
                // The whole content is read as one string, so the decrypted text must be a
                // complete XML document; otherwise XDocument.Parse throws XmlException.
                var encryptedValue = streamReader.ReadToEnd();
                var decryptedValue = VALTEMEX.Core.Encryption.Decrypt(encryptedValue);

                return XDocument.Parse(decryptedValue);
            }
        }

        private XDocument ReadPlainSettings(string technicianId)
        {
            Log.Debug("Loading settings in plain Xml for technician {technicianId}", technicianId);

            using (var xmlDataStream = _xmlContentReader.ReadXml(technicianId))
            using (var xmlReader = XmlReader.Create(xmlDataStream, new XmlReaderSettings { CloseInput = false }))
            {
                return XDocument.Load(xmlReader);
            }
        }
    }
}
