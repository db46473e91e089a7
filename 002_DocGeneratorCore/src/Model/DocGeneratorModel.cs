/*
 * Holds a model's name, manufacturer and type as plain settable strings, the same three fields
 * that DocGeneratorDevice carries.
 */
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.Common;
using System.Xml.XPath;
using System.Xml.Serialization;
using DocGenerator.Core.ViewModels.Templates;
using DocGenerator.Core.ViewModels;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.Extensions;
using DocGenerator.Core.Utils;


namespace DocGenerator.Core.Model
{
    public class DocGeneratorModel : IBindable
    {
        public string ModelName { get; set; }
        public string Manufacturer { get; set; }
        public string ModelType { get; set; }
    }
}
