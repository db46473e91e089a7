/*
 * Reads a certificate document's model version from a forward-only XmlReader. It first tries a
 * namespaced modelVersion attribute on the root element, then the first element after a ReportXml
 * element. The private helpers advance the same reader, so it ends up past whatever they consumed.
 * A missing version yields SignificantVersion.Empty, and a document without a root element throws
 * InvalidOperationException.
 */
using System;
using System.Linq;
using System.Xml;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Impl.Generating
{
    public class CertificateXmlReader : ICertificateXmlReader
    {
        const string AttributeLocalName = "modelVersion";
        const string Namespace = "http://www.mt.com/em/certificate";

        readonly INamedLogger _logger;

        public CertificateXmlReader(INamedLogger logger)
        {
            _logger = logger;
        }

        public SignificantVersion ReadModelVersion(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            if(_logger.IsDebugEnabled)
                _logger.Debug("CertificateXmlReader: reading xml");

            string s;

            // MoveToContent skips the declaration, comments and whitespace, so any non-element
            // result means there is no root to read.
            if(reader.MoveToContent() == XmlNodeType.Element)
            {   // Certificate files are rooted at start element          
                s = reader[AttributeLocalName, Namespace];
            }
            else
            {
                throw new InvalidOperationException("Xml  is incorrect. Unable to find root node.");
            }

            // Null and empty are treated alike: either one moves the search deeper rather than
            // failing.
            if(String.IsNullOrEmpty(s))
            {   // not root element, dig better
                if(_logger.IsDebugEnabled)
                    _logger.Debug("CertificateXmlReader: modelVersion attribute missing or empty on root. Moving to ReportXml node.");                

                var version = GetVersionFromMiraCalPlusNode(reader);

                if(version == SignificantVersion.Empty && _logger.IsDebugEnabled)
                    _logger.Debug("CertificateXmlReader: modelVersion attribute missing or empty in document. Returning Empty.");

                return version;
            }
                        
            if(_logger.IsDebugEnabled)
                _logger.Debug("CertificateXmlReader: modelVersion extracted from xml: " + s);

            // The root value goes through the explicit cast, whereas the deeper search uses
            // SignificantVersion.Parse.
            return (SignificantVersion)s;
        }

        SignificantVersion GetVersionFromMiraCalPlusNode(XmlReader reader)
        {
            if(MoveReaderToReportNode(reader))
            {                
                // Only the first element reached after the ReportXml start tag decides the result,
                // so whitespace or text is skipped but a second element is never tried.
                while(reader.Read())
                {
                    // we found it                    
                    if(reader.NodeType == XmlNodeType.Element)
                    {
                        var s = reader[AttributeLocalName, Namespace];
                        if(!String.IsNullOrEmpty(s))
                        {
                            return SignificantVersion.Parse(s);
                        }
                        // else we failed
                        return SignificantVersion.Empty;
                    }

                }
                
            }

            // We could not move to ReportXml element
            return SignificantVersion.Empty;
        }

        static bool MoveReaderToReportNode(XmlReader reader)
        {            
            // Read advances before the first check, so the node the reader already sits on, such
            // as the root, is never matched; false means the end was reached.
            while(reader.Read())
            {
                if(reader.Name == "ReportXml" && reader.NodeType == XmlNodeType.Element)
                {
                    // have reached ReportXml element
                    // the reader is positioned on ReportXml element node
                    return true;
                }
            }

            return false;
        }

    }
}
