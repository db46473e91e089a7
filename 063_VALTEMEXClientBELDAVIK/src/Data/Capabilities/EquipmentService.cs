/*
 * Reads, flags, creates or updates, and deletes equipment records through sessions opened from the
 * shared data access component. Each method opens its own session and finishes its work before the
 * session is disposed. Writes from the client model go through AddUpdateEquipment, which flattens
 * an IEquipment into an EquipmentContract and passes it to AddUpdateEquipmentDownload. That second
 * method is also public, so contracts received from elsewhere reach the stored procedure by the
 * same route. GetChangedEquipment picks rows that have no ServerId yet or are flagged as changed,
 * and DeleteEquipmentByServerId removes a row by that ServerId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate.Linq;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class EquipmentService : Contracts.Capabilities.IEquipmentService
    {
        /// <summary>
        /// Source of every session opened here; no session is kept between calls.
        /// </summary>
        readonly IDataAccessComponent _dac;

        public EquipmentService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IEquipment> GetAllEquipments()
        {
            using (var session = _dac.Open())
            {
                // The first ToList runs the query while the session is still open; a deferred
                // query would only run after the using block had disposed the session. Rows with
                // IsDeleted set are left out here, although the other lookups in this class do not
                // filter them.
                return session.Query<Entities.Equipment>().Where(m => !m.IsDeleted).ToList().Cast<IEquipment>().ToList();
            }
        }

        public IEquipment GetEquipment(Identifier<IEquipment> id)
        {
            using (var session = _dac.Open())
            {
                // Looks the row up by the raw key that the typed identifier wraps.
                return session.Read<Equipment>(id.Id);
            }
        }

        public bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite)
        {
            // Stays false unless a row with this Id is found, so callers can tell an unknown id
            // from a successful change.
            var updated = false;
            using (var session = _dac.Open())
            {
                // Matches on Id alone, so a row marked IsDeleted can still have its favorite flag
                // changed.
                var equipment = session.Query<Equipment>().FirstOrDefault(x => x.Id == equipmentId);
                if (equipment != null)
                {
                    equipment.IsFavorite = isFavorite;

                    // Only IsFavorite is changed on the loaded entity before it is handed back to
                    // the session.
                    session.Save(equipment);
                    updated = true;
                }
            }
            return updated;
        }

        public long AddUpdateEquipment(IEquipment equipment)
        {
            string details = null;
            // Details is written to an XML string because the contract carries it as text;
            // AddUpdateEquipmentDownload parses it back into an XDocument.
            if (equipment.Details != null)
            {
                var xmlBuilder = new System.Text.StringBuilder();
                // The writer is disposed before the builder is read so that all buffered XML has
                // been written into it.
                using (var writer = System.Xml.XmlWriter.Create(xmlBuilder))
                {
                    equipment.Details.Save(writer);
                }
                details = xmlBuilder.ToString();
            }

            // EquipmentClass, CertificationCases and both dimensions are checked for null, but
            // EquipmentType.Name is read directly, so EquipmentType must be set. Case objects are
            // reduced to their case numbers, and each dimension is copied into a
            // DimensionContract, keeping its Heigth spelling.
            var download = new EquipmentContract(equipment.ServerId, equipment.EquipmentClass == null? null: equipment.EquipmentClass.Name, equipment.EquipmentType.Name, equipment.EquipmentNumber, equipment.CertificateNumber, equipment.DateOfIssue, equipment.CalibrationDueDate, 
                equipment.CalibrationLab, equipment.Description1, equipment.Description2, details, equipment.IsPrimary, equipment.IsDeleted, equipment.DataHasChanged, equipment.IsCustom, equipment.CertificationCases == null? null: equipment.CertificationCases.Select(x=> x.CaseNumber), equipment.ModelType, equipment.BuretteType, equipment.BuretteVolume, equipment.Uncertainty, 
                equipment.Supplier, equipment.TrimmingResistorCertifiedValue, equipment.ChipId, equipment.FirmwareVersion, equipment.Certified,
                equipment.ActualDimension != null? new DimensionContract{Heigth = equipment.ActualDimension.Height, Length = equipment.ActualDimension.Length, Width = equipment.ActualDimension.Width}: null,
                equipment.NominalDimension != null? new DimensionContract{Heigth = equipment.NominalDimension.Height, Length = equipment.NominalDimension.Length, Width = equipment.NominalDimension.Width}: null,
                equipment.UnitOfMeasure, equipment.EditingLocked, equipment.ReferenceBuretteIsSerialNoOnGlass, equipment.SensorModelType, equipment.SensorSerialNumber, equipment.SortOrder);
            return AddUpdateEquipmentDownload(download);
        }

        public long AddUpdateEquipmentDownload(EquipmentContract download)
        {
            // A null Details string becomes a null XML parameter; text that is not well-formed XML
            // makes XDocument.Parse throw before any session is opened.
            var details = (download.Details == null) ? null : XDocument.Parse(download.Details);

            using (var tx = _dac.Open())
            {
                // Runs the AddUpdateEquipmentDownload stored procedure with named parameters, so
                // the order of the SetParameter calls does not matter, but every :name in the text
                // must match a SetParameter name, including the Heigth spelling. The single value
                // the procedure returns becomes the result; Convert.ToInt64 turns a null result
                // into 0. A null NominalDimension or ActualDimension sends null for all three of
                // its values through the ?. operator.
                return Convert.ToInt64(tx.Session.CreateSQLQuery("EXEC AddUpdateEquipmentDownload "
                                                                 + "@ServerId = :ServerId, @EquipmentTypeName = :EquipmentTypeName, @EquipmentClassName = :EquipmentClassName, "
                                                                 + "@EquipmentNumber = :EquipmentNumber, @CertificateNumber = :CertificateNumber, @DateOfIssue = :DateOfIssue, "
                                                                 + "@CalibrationDueDate = :CalibrationDueDate, @CalibrationLab = :CalibrationLab, @Description1 = :Description1,"
                                                                 + "@Description2 = :Description2, @Details = :Details, @IsPrimary = :IsPrimary, @IsDeleted = :IsDeleted,"
                                                                 + "@DataHasChanged = :DataHasChanged, @IsCustom = :IsCustom, @ModelType = :ModelType, @CertificationCaseNumbers = :CertificationCaseNumbers, "
                                                                 + "@BuretteType = :BuretteType, @Uncertainty = :Uncertainty, @BuretteVolume = :BuretteVolume, @Supplier = :Supplier, @TrimmingResistorCertifiedValue = :TrimmingResistorCertifiedValue, @ChipId = :ChipId, @FirmwareVersion = :FirmwareVersion, "
                                                                 + "@NominalWidth = :NominalWidth, @NominalHeigth = :NominalHeigth, @NominalLength = :NominalLength, "
                                                                 + "@ActualWidth = :ActualWidth, @ActualHeigth = :ActualHeigth, @ActualLength = :ActualLength, @Certified = :Certified, "
                                                                 + "@UnitOfMeasure = :UnitOfMeasure, @EditingLocked = :EditingLocked, @ReferenceBuretteIsSerialNoOnGlass = :ReferenceBuretteIsSerialNoOnGlass, " 
                                                                 + "@SensorModelType = :SensorModelType, @SensorSerialNumber = :SensorSerialNumber, @SortOrder = :SortOrder")
                                         .SetParameter("ServerId", download.ServerId, NHibernate.NHibernateUtil.Int32)
                                         .SetParameter("EquipmentTypeName", download.EquipmentTypeName, NHibernate.NHibernateUtil.String)
                                         .SetParameter("EquipmentClassName", download.EquipmentClassName, NHibernate.NHibernateUtil.String)
                                         .SetParameter("EquipmentNumber", download.EquipmentNumber, NHibernate.NHibernateUtil.String)
                                         .SetParameter("CertificateNumber", download.CertificateNumber, NHibernate.NHibernateUtil.String)
                                         .SetParameter("DateOfIssue", download.DateOfIssue, NHibernate.NHibernateUtil.DateTime)
                                         .SetParameter("CalibrationDueDate", download.CalibrationDueDate, NHibernate.NHibernateUtil.DateTime)
                                         .SetParameter("CalibrationLab", download.CalibrationLab, NHibernate.NHibernateUtil.String)
                                         .SetParameter("Description1", download.Description1, NHibernate.NHibernateUtil.String)
                                         .SetParameter("Description2", download.Description2, NHibernate.NHibernateUtil.String)
                                         .SetParameter("Details", details, NHibernate.NHibernateUtil.XDoc)
                                         .SetParameter("IsPrimary", download.IsPrimary, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("IsDeleted", download.IsDeleted, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("DataHasChanged", download.DataHasChanged, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("IsCustom", download.IsCustom, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("ModelType", download.ModelType, NHibernate.NHibernateUtil.String)
                                         .SetParameter("BuretteType", download.BuretteType, NHibernate.NHibernateUtil.String)
                                         .SetParameter("Uncertainty", download.Uncertainty, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("BuretteVolume", download.BuretteVolume, NHibernate.NHibernateUtil.Double)
                                         .SetNVarcharListParameter("CertificationCaseNumbers", download.CertificationCase)
                                         .SetParameter("Supplier", download.Supplier, NHibernate.NHibernateUtil.String)
                                         .SetParameter("TrimmingResistorCertifiedValue", download.TrimmingResistorCertifiedValue, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("ChipId", download.ChipId, NHibernate.NHibernateUtil.String)
                                         .SetParameter("FirmwareVersion", download.FirmwareVersion, NHibernate.NHibernateUtil.String)
                                         .SetParameter("NominalWidth", download.NominalDimension?.Width, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("NominalHeigth", download.NominalDimension?.Heigth, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("NominalLength", download.NominalDimension?.Length, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("ActualWidth", download.ActualDimension?.Width, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("ActualHeigth", download.ActualDimension?.Heigth, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("ActualLength", download.ActualDimension?.Length, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("Certified", download.Certified, NHibernate.NHibernateUtil.Double)
                                         .SetParameter("UnitOfMeasure", download.UnitOfMeasure, NHibernate.NHibernateUtil.String)
                                         .SetParameter("EditingLocked", download.EditingLocked, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("ReferenceBuretteIsSerialNoOnGlass", download.ReferenceBuretteIsSerialNoOnGlass, NHibernate.NHibernateUtil.Boolean)
                                         .SetParameter("SensorModelType", download.SensorModelType, NHibernate.NHibernateUtil.String)
                                         .SetParameter("SensorSerialNumber", download.SensorSerialNumber, NHibernate.NHibernateUtil.String)
                                         .SetParameter("SortOrder", download.SortOrder, NHibernate.NHibernateUtil.Int16)
                                         .UniqueResult());
            }
        }

        /// <summary>
        /// Returns rows that have never received a ServerId or are flagged DataHasChanged, leaving
        /// out any with EditingLocked set. Deleted rows are not filtered out, so a changed row with
        /// IsDeleted set is still returned. The first ToList runs the query before the session is
        /// disposed.
        /// </summary>
        public IList<IEquipment> GetChangedEquipment()
        {
            using (var tx = _dac.Open())
            {
                return tx.Query<Equipment>().Where(e => (e.ServerId == null || e.DataHasChanged) && !e.EditingLocked).ToList().Cast<IEquipment>().ToList();
            }
        }

        public void DeleteEquipmentByServerId(long serverId)
        {
            using (var session = _dac.Open())
            {
                // ServerId is nullable, so the HasValue check keeps rows without a server id out
                // of the comparison. If several rows share a ServerId, only the first one found is
                // deleted.
                var equipment = session.Query<Entities.Equipment>().FirstOrDefault(x => x.ServerId.HasValue && x.ServerId.Value == serverId);
                // An unknown serverId does nothing and raises no error.
                if (equipment != null)
                {
                    session.Delete(equipment);
                }
            }
        }
    }
}
