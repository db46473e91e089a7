/*
 * Turns a deserialized JSON certificate into a new CertificateMetadata by running one mapper per
 * section: header, accreditation, service provider, external provider, customer, devices and model
 * version. Each section mapper writes into the sub-object the new metadata already holds, and
 * returns at once when its source section is null, so a missing section keeps the target's
 * defaults. Text is copied as is, while numbered name and address lines are collapsed without
 * blanks. Versions, language, year and unit are set only when they parse. A device slot with a
 * capacity but no division aborts the whole mapping with InvalidOperationException.
 */
namespace PRIRONOR.Certificates.Metadata.Readers.Json
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Linq;

    using PRIRONOR.Certificates.Metadata.Device;
    using PRIRONOR.UnitsOfMeasure;
    using PRIRONOR.ValueMap.EnumConverting;

    /// <summary>
    /// Maps a deserialized JSON certificate into the common metadata model, the same way
    /// XmlMetadataModelMapper does for XML; sections missing from the JSON keep the model's defaults.
    /// </summary>
    internal class JsonMetadataModelMapper : IMetadataModelMapper<CertificateMetadataModel>
    {
        /// <summary>
        /// Case-insensitive converter from the header's language text to CertificateLanguage. It is
        /// a static field, so every mapping shares the one instance.
        /// </summary>
        private static readonly IEnumConverter<CertificateLanguage> LanguageConverter =
            CachedEnumConverter.Create<CertificateLanguage>(PRIRONOR.ValueMap.StringCase.IgnoreCase);

        public CertificateMetadata MapType(CertificateMetadataModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Each call starts from a new CertificateMetadata, so nothing carries over from an
            // earlier mapping.
            CertificateMetadata metadata = new CertificateMetadata();
            MapHeader(metadata.Header, model.Header);
            MapAccreditation(metadata.Accreditation, model.Accredidation);
            MapServiceProvider(metadata.ServiceProvider, model.ServiceProvider);
            // ServicesProvidedBy is created only when the JSON has that section; otherwise it
            // stays as the new CertificateMetadata left it.
            if (model.ServicesProvidedBy != null)
            {
                var sp = model.ServicesProvidedBy;
                metadata.ServicesProvidedBy = new ExternalServiceProvider
                {
                    CompanyName = sp.Company,
                    City = sp.City,
                    PostalCode = sp.PostalCode,
                    State = sp.State,
                    Addresses = NonEmpty(sp.Address1, sp.Address2, sp.Address3, sp.Address4),
                };
            }

            MapCustomer(metadata.Customer, model.Customer);
            // model.Device is read without a null check, so it must not be null. Null entries
            // inside it are dropped rather than mapped.
            metadata.Devices = ImmutableArray.CreateRange(model.Device.Where(x => x != null).Select(MapDevice));
            // ReportRoot is optional; without it ModelVersion is null.
            metadata.ModelVersion = model.ReportRoot?.ModelVersion;

            return metadata;
        }

        /// <summary>
        /// Keeps the non-empty lines in their order. For example, ("A", null, "", "B") gives ["A",
        /// "B"]. Whitespace-only lines survive, because only null and empty strings are removed.
        /// </summary>
        private static ImmutableArray<string> NonEmpty(params string[] lines) =>
            ImmutableArray.Create(lines.Where(x => !string.IsNullOrEmpty(x)).ToArray());

        private static CertificateDevice MapDevice(Device sourceDevice)
        {
            var device = new CertificateDevice
            {
                AssetNumber = sourceDevice.AssetNumber,
                DeviceClass = sourceDevice.Class,
                SerialNumber = sourceDevice.SerialNumber,
                ModelName = sourceDevice.ModelName,
                ModelType = sourceDevice.ModelType,
                Manufacturer = sourceDevice.Manufacturer,
                RangeType = sourceDevice.RangeType,
                Description = sourceDevice.Description,
                ConfigurationName = sourceDevice.ConfigurationName,
                Location = sourceDevice.Location,
            };
            // The unit is set only for a non-empty name that MassUnits finds; otherwise
            // UnitOfMeasure keeps its default.
            if (!string.IsNullOrEmpty(sourceDevice.UnitOfMeasure) && MassUnits.TryFind(sourceDevice.UnitOfMeasure, out var mu))
            {
                device.UnitOfMeasure = mu;
            }

            // A range needs a capacity and a division; a slot without a capacity is skipped.
            var ranges = new List<DeviceRange>();
            // Slots are read 1 to 4, so the array keeps slot order. For example, capacities 15 and
            // 30 with divisions in slots 1 and 3, and slot 2 empty, give two ranges: 15 first,
            // then 30.
            AddRange(ranges, sourceDevice.Capacity1, sourceDevice.D1, sourceDevice.E1);
            AddRange(ranges, sourceDevice.Capacity2, sourceDevice.D2, sourceDevice.E2);
            AddRange(ranges, sourceDevice.Capacity3, sourceDevice.D3, sourceDevice.E3);
            AddRange(ranges, sourceDevice.Capacity4, sourceDevice.D4, sourceDevice.E4);
            device.Ranges = ImmutableArray.CreateRange(ranges);
            return device;
        }

        /// <summary>
        /// Adds at most one range for a slot. A slot without a capacity is ignored even if it has d
        /// or e. A capacity without d throws and aborts the whole MapType call. A null e is kept as
        /// null in the range.
        /// </summary>
        private static void AddRange(List<DeviceRange> ranges, decimal? capacity, decimal? d, decimal? e)
        {
            if (capacity == null)
            {
                return;
            }

            if (d == null)
            {
                throw new InvalidOperationException(JsonErrorMessages.InvalidRange);
            }

            ranges.Add(new DeviceRange(capacity.Value, d.Value, e));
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
            // A version string that does not parse is ignored and leaves the header's default. The
            // same out variable is reused for the DSM version below.
            if (!string.IsNullOrEmpty(sourceHeader.DocGenVersion) && Version.TryParse(sourceHeader.DocGenVersion, out var version))
            {
                targetHeader.Versions.DocGen = version;
            }

            if (!string.IsNullOrEmpty(sourceHeader.DSMVersion) && Version.TryParse(sourceHeader.DSMVersion, out version))
            {
                targetHeader.Versions.Dsm = version;
            }

            // FormVersion is kept as text without parsing; an empty value leaves the default.
            if (!string.IsNullOrEmpty(sourceHeader.FormVersion))
            {
                targetHeader.Versions.FormVersion = sourceHeader.FormVersion;
            }

            // Language names match regardless of case; an unrecognized name leaves
            // DocumentLanguage unchanged.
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

            // A flag is true only for the text "true" in any case; null, "yes" or "1" all give
            // false.
            targetAcc.ISO9001 = string.Equals(sourceAcc.ISO9001, "true", StringComparison.OrdinalIgnoreCase);
            targetAcc.ISO17025 = string.Equals(sourceAcc.ISO17025, "true", StringComparison.OrdinalIgnoreCase);
            // The year is set only when it parses as an integer; null or non-numeric text leaves
            // ISO9001Year unchanged. No year is read for ISO17025.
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

            // Id and Title are copied as is, null included; only the address lines are filtered
            // through NonEmpty.
            targetSp.Id = sourceSp.ID;
            targetSp.Title = sourceSp.ReportAddressTitle;
            targetSp.Addresses = NonEmpty(sourceSp.ReportAddress1, sourceSp.ReportAddress2, sourceSp.ReportAddress3, sourceSp.ReportAddress4);
        }

        private static void MapCustomer(CertificateCustomer targetCustomer, Customer? sourceCustomer)
        {
            if (sourceCustomer == null)
            {
                return;
            }

            // Because names and street lines are collapsed by NonEmpty, Names[0] is the first
            // non-empty name, which is not necessarily Name. The remaining fields are copied as
            // is.
            targetCustomer.Id = sourceCustomer.CustomerID;
            targetCustomer.Names = NonEmpty(sourceCustomer.Name, sourceCustomer.Name2, sourceCustomer.Name3, sourceCustomer.Name4);
            targetCustomer.Address.City = sourceCustomer.City;
            targetCustomer.Address.StateProvince = sourceCustomer.StateProvince;
            targetCustomer.Address.Country = sourceCustomer.Country;
            targetCustomer.Address.PostalCode = sourceCustomer.PostalCode;
            targetCustomer.Address.StreetAddress = NonEmpty(sourceCustomer.Address1, sourceCustomer.Address2, sourceCustomer.Address3, sourceCustomer.Address4, sourceCustomer.Address5);
            targetCustomer.Email = sourceCustomer.Email;
        }
    }
}
