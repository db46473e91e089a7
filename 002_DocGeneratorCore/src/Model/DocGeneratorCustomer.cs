/*
 * Holds one customer's id, four name lines, five address lines, city, region, country, postal code
 * and e-mail as plain settable strings. PrintPreview in DocGeneratorDocument maps it onto the
 * report's Customer record through AutoMapper.
 */
using System.Xml.Serialization;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.Common;
using DocGenerator.Core.Utils;

namespace DocGenerator.Core.Model
{
    public class DocGeneratorCustomer : IBindable
    {
        public string CustomerId { get; set; }
        /// <summary>
        /// The numbered name and address lines have no formatting or validation, and any of them
        /// may be null.
        /// </summary>
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string Email { get; set; }
    }
}
