/*
 * Converts a deserialized XML Certificate into CertificateMetadata. MapType creates the result and
 * fills its header, accreditation, service provider and customer objects in place through static
 * helpers. It builds an ExternalServiceProvider only when one is present and turns each non-null
 * device, with its capacity ranges, into a CertificateDevice. Empty name and address lines are
 * dropped, and versions, units, languages and years are set only when they parse. A capacity or D
 * value that does not parse aborts the whole mapping with XmlSchemaValidationException.
 */
namespace PRIRONOR.Certificates.Metadata.Readers.Xml
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Linq;

    using PRIRONOR.Certificates.Metadata.Device;
    using PRIRONOR.UnitsOfMeasure;
    using PRIRONOR.ValueMap.EnumConverting;

    internal class XmlMetadataModelMapper : IMetadataModelMapper<Certificate>
    {
        /// <summary>
        /// Static, so this ignore-case converter to CertificateLanguage is created once and shared
        /// by every mapper instance.
        /// </summary>
        private static readonly IEnumConverter<CertificateLanguage> LanguageConverter =
            CachedEnumConverter.Create<CertificateLanguage>(PRIRONOR.ValueMap.StringCase.IgnoreCase);

        public CertificateMetadata MapType(Certificate certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            CertificateMetadata metadata = new CertificateMetadata();
            // These helpers write into objects the new metadata already exposes; each returns
            // early on a null source and leaves that object at its defaults.
            MapHeader(metadata.Header, certificate.Header);
            MapAccreditation(metadata.Accreditation, certificate.Accredidation);
            MapServiceProvider(metadata.ServiceProvider, certificate.ServiceProvider);
            // Assigned only when the source has it, otherwise ServicesProvidedBy keeps its
            // default.
            if (certificate.ServicesProvidedBy != null)
            {
                ExternalServiceProvider targetSp = new ExternalServiceProvider();
                MapExternalServiceProvider(targetSp, certificate.ServicesProvidedBy);
                metadata.ServicesProvidedBy = targetSp;
            }

            MapCustomer(metadata.Customer, certificate.Customer);
            if (certificate.Device != null)
            {
                List<CertificateDevice> devices = new List<CertificateDevice>();
                // Null entries are skipped, so a list of [null, d] yields one CertificateDevice.
                foreach (Device d in certificate.Device.Where(x => x != null))
                {
                    CertificateDevice device = new CertificateDevice();
                    MapDevice(device, d);
                    devices.Add(device);
                }

                // AddRange returns a new collection, so the result has to be reassigned or the
                // mapped devices would be lost.
                metadata.Devices = metadata.Devices.AddRange(devices);
            }

            // ReportXml is optional, and without it ModelVersion becomes null.
            metadata.ModelVersion = certificate.ReportXml?.ModelVersion;

            return metadata;
        }

        private static void MapExternalServiceProvider(ExternalServiceProvider targetSp, ServicesProvidedBy sourceSp)
        {
            targetSp.CompanyName = sourceSp.Company;
            targetSp.City = sourceSp.City;
            targetSp.PostalCode = sourceSp.PostalCode;
            targetSp.State = sourceSp.State;
            // Address lines keep their order with null or empty ones removed; for example "A",
            // null, "C", "" becomes ["A", "C"].
            string[] addrs = { sourceSp.Address1, sourceSp.Address2, sourceSp.Address3, sourceSp.Address4 };
            targetSp.Addresses = ImmutableArray.Create(addrs.Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }

        private static void MapDevice(CertificateDevice targetDevice, Device sourceDevice)
        {
            targetDevice.AssetNumber = sourceDevice.AssetNumber;
            targetDevice.DeviceClass = sourceDevice.Class;
            targetDevice.SerialNumber = sourceDevice.SerialNumber;
            // The unit is set only when the text is found by MassUnits.TryFind; an empty or
            // unknown unit leaves the device's default.
            if (!string.IsNullOrEmpty(sourceDevice.UnitOfMeasure)
                && MassUnits.TryFind(sourceDevice.UnitOfMeasure, out var mu))
            {
                targetDevice.UnitOfMeasure = mu;
            }

            targetDevice.ModelName = sourceDevice.ModelName;
            targetDevice.ModelType = sourceDevice.ModelType;
            targetDevice.Manufacturer = sourceDevice.Manufacturer;
            targetDevice.RangeType = sourceDevice.RangeType;
            targetDevice.Description = sourceDevice.Description;
            targetDevice.ConfigurationName = sourceDevice.ConfigurationName;
            targetDevice.Location = sourceDevice.Location;
            // MapRanges can throw, which ends MapType with no metadata returned.
            targetDevice.Ranges = MapRanges(sourceDevice);
        }

        /// <summary>
        /// Checks capacity slots 1 to 4 independently, each with its own D and E text, and returns
        /// the ranges in slot order. An empty slot is skipped rather than ending the scan, so
        /// filled slots 1 and 3 give two ranges. A non-empty capacity whose capacity or D text
        /// fails to parse throws.
        /// </summary>
        private static ImmutableArray<DeviceRange> MapRanges(Device sourceDevice)
        {
            List<DeviceRange> ranges = new List<DeviceRange>();
            if (!string.IsNullOrEmpty(sourceDevice.Capacity1))
            {
                if (!TryGetDeviceRange(sourceDevice.Capacity1, sourceDevice.D1, sourceDevice.E1, out DeviceRange? range) || range == null)
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(XmlErrorMessages.InvalidRange); 
                }

                ranges.Add(range.Value);
            }

            if (!string.IsNullOrEmpty(sourceDevice.Capacity2))
            {
                if (!TryGetDeviceRange(sourceDevice.Capacity2, sourceDevice.D2, sourceDevice.E2, out DeviceRange? range) || range == null)
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(XmlErrorMessages.InvalidRange);
                }

                ranges.Add(range.Value);
            }

            if (!string.IsNullOrEmpty(sourceDevice.Capacity3))
            {
                if (!TryGetDeviceRange(sourceDevice.Capacity3, sourceDevice.D3, sourceDevice.E3, out DeviceRange? range) || range == null)
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(XmlErrorMessages.InvalidRange);
                }

                ranges.Add(range.Value);
            }

            if (!string.IsNullOrEmpty(sourceDevice.Capacity4))
            {
                if (!TryGetDeviceRange(sourceDevice.Capacity4, sourceDevice.D4, sourceDevice.E4, out DeviceRange? range) || range == null)
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(XmlErrorMessages.InvalidRange);
                }

                ranges.Add(range.Value);
            }

            return ImmutableArray.CreateRange(ranges);
        }

        /// <summary>
        /// Capacity and D must both parse to a value, or the method returns false with a null
        /// range. E is optional: its parse result is not checked, and e is passed into the range as
        /// the parser left it.
        /// </summary>
        private static bool TryGetDeviceRange(string cStr, string? dStr, string? eStr, out DeviceRange? range)
        {
            if (!DecimalGuessParser.TryGuessDecimalFromValue(cStr, out decimal? capacity) || capacity == null)
            {
                range = null;
                return false;
            }

            if (!DecimalGuessParser.TryGuessDecimalFromValue(dStr, out decimal? d) || d == null)
            {
                range = null;
                return false;
            }

            DecimalGuessParser.TryGuessDecimalFromValue(eStr, out decimal? e);
            range = new DeviceRange(capacity.Value, d.Value, e);
            return true;
        }

        /// <summary>
        /// Data flows from the second parameter, a Customer, into the first, a CertificateCustomer;
        /// a null Customer leaves the target untouched.
        /// </summary>
        private static void MapCustomer(CertificateCustomer sourceCustomer, Customer? targetCustomer)
        {
            if (targetCustomer == null)
            {
                return;
            }

            sourceCustomer.Id = targetCustomer.CustomerID;
            if (!string.IsNullOrEmpty(targetCustomer.Name))
            {
                // Add returns a new collection, hence the reassignment; names already on the
                // target stay ahead, then Name to Name4 follow in order, skipping empty ones.
                sourceCustomer.Names = sourceCustomer.Names.Add(targetCustomer.Name);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Name2))
            {
                sourceCustomer.Names = sourceCustomer.Names.Add(targetCustomer.Name2);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Name3))
            {
                sourceCustomer.Names = sourceCustomer.Names.Add(targetCustomer.Name3);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Name4))
            {
                sourceCustomer.Names = sourceCustomer.Names.Add(targetCustomer.Name4);
            }

            sourceCustomer.Address.City = targetCustomer.City;
            sourceCustomer.Address.StateProvince = targetCustomer.StateProvince;
            sourceCustomer.Address.Country = targetCustomer.Country;
            sourceCustomer.Address.PostalCode = targetCustomer.PostalCode;
            // Street lines are gathered from Address1 to Address5 in order; for example "1 Main",
            // empty, "Unit 4" gives ["1 Main", "Unit 4"].
            List<string> streets = new List<string>();
            if (!string.IsNullOrEmpty(targetCustomer.Address1))
            {
                streets.Add(targetCustomer.Address1);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Address2))
            {
                streets.Add(targetCustomer.Address2);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Address3))
            {
                streets.Add(targetCustomer.Address3);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Address4))
            {
                streets.Add(targetCustomer.Address4);
            }

            if (!string.IsNullOrEmpty(targetCustomer.Address5))
            {
                streets.Add(targetCustomer.Address5);
            }

            // StreetAddress is replaced outright, unlike Names, which are appended to.
            sourceCustomer.Address.StreetAddress = ImmutableArray.Create(streets.ToArray());
            sourceCustomer.Email = targetCustomer.Email;
        }

        private static void MapHeader(CertificateHeader targetHeader, Header? sourceHeader)
        {
            if (sourceHeader == null)
            {
                return;
            }

            targetHeader.Technician.Id = sourceHeader.TechnicianID;
            targetHeader.Technician.Name = sourceHeader.TechnicianName;
            targetHeader.CertificateId = sourceHeader.CertificateID;
            targetHeader.GeneratedDate = sourceHeader.DateGenerated;
            targetHeader.ServiceDocumentType = sourceHeader.ServiceDocumentType;
            targetHeader.ServiceTool = sourceHeader.ServiceTool;
            if (!string.IsNullOrEmpty(sourceHeader.DocGenVersion) && Version.TryParse(sourceHeader.DocGenVersion, out var version))
            {
                targetHeader.Versions.DocGen = version;
            }
            
            if (!string.IsNullOrEmpty(sourceHeader.DSMVersion) && Version.TryParse(sourceHeader.DSMVersion, out version))
            {
                targetHeader.Versions.Dsm = version;
            }

            // FormVersion is kept as text rather than parsed as a Version.
            if (!string.IsNullOrEmpty(sourceHeader.FormVersion))
            {
                targetHeader.Versions.FormVersion = sourceHeader.FormVersion;
            }

            // Text that the converter cannot match, ignoring case, leaves DocumentLanguage
            // unchanged.
            if (!string.IsNullOrEmpty(sourceHeader.DocumentLanguage) && LanguageConverter.TryConvertToEnum(sourceHeader.DocumentLanguage, out CertificateLanguage language))
            {
                targetHeader.DocumentLanguage = language;
            }
        }

        private static void MapAccreditation(CertificateAccreditation targetAcc, Accredidation? sourceAcc)
        {
            if (sourceAcc == null)
            {
                return;
            }

            // Only text equal to "true" after lower-casing counts, so "TRUE" gives true while
            // "yes", "1" or an empty value give false. Unlike the year, both flags are always
            // overwritten.
            targetAcc.ISO9001 = !string.IsNullOrEmpty(sourceAcc.ISO9001) && sourceAcc.ISO9001.ToLower(System.Globalization.CultureInfo.CurrentCulture) == "true";
            targetAcc.ISO17025 = !string.IsNullOrEmpty(sourceAcc.ISO17025) && sourceAcc.ISO17025.ToLower(System.Globalization.CultureInfo.CurrentCulture) == "true";
            // int.TryParse fails on null, empty or non-numeric text such as "2015a", leaving
            // ISO9001Year unchanged, while "2015" sets 2015.
            if (int.TryParse(sourceAcc.ISO9001Year, out int year))
            {
                targetAcc.ISO9001Year = year;
            }
        }

        private static void MapServiceProvider(CertificateServiceProvider targetSp, ServiceProvider? sourceSp)
        {
            if (sourceSp == null)
            {
                return;
            }

            targetSp.Id = sourceSp.ID;
            targetSp.Title = sourceSp.ReportAddressTitle;
            List<string> addresses = new List<string>();
            if (!string.IsNullOrEmpty(sourceSp.ReportAddress1))
            {
                addresses.Add(sourceSp.ReportAddress1);
            }

            if (!string.IsNullOrEmpty(sourceSp.ReportAddress2))
            {
                addresses.Add(sourceSp.ReportAddress2);
            }

            if (!string.IsNullOrEmpty(sourceSp.ReportAddress3))
            {
                addresses.Add(sourceSp.ReportAddress3);
            }

            if (!string.IsNullOrEmpty(sourceSp.ReportAddress4))
            {
                addresses.Add(sourceSp.ReportAddress4);
            }

            // Addresses are rebuilt from the non-empty ReportAddress1 to ReportAddress4 lines in
            // order, replacing whatever the target held.
            targetSp.Addresses = ImmutableArray.Create(addresses.ToArray());
        }
    }
}
