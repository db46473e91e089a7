/*
 * Works with the file-distribution permission settings on the client. HavePermissionChanged
 * decrypts an XML document and loads it into a DataSet. It compares the first row of its
 * FileDistributionPermissions table with the current user's stored values.
 * ResetFileDistributionSequenceNumber sets the FileDistribution update-tracking sequence back to
 * zero.
 */
using DSMUtilities;
using FluentNHibernate.Utils;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Data;
using System.Linq;

namespace DSMSync.Processes.FileDistribution
{
    internal class FileDistributionPermissionUtil
    {
        internal static bool HavePermissionChanged(string xmlDoc)
        {
            // Stays false when the XML has no tables, lacks the FileDistributionPermissions table,
            // has no rows, or no current user is found.
            bool havePermissionChanged = false;

            using (var stream = new System.IO.StringReader(VALTEMEX.Core.Encryption.Decrypt(xmlDoc)))
            using (var xmlReader = System.Xml.XmlReader.Create(stream))
            {
                DataSet dsPermissions = new DataSet();
                dsPermissions.ReadXml(xmlReader);
                if (dsPermissions.Tables.Count > 0)
                {
                    if (dsPermissions.Tables.Contains("FileDistributionPermissions"))
                    {
                        DataTable dtPermissions = dsPermissions.Tables["FileDistributionPermissions"];
                        if (dtPermissions.Rows.Count > 0)
                        {
                            // Only the first row is read; any further rows are ignored.
                            DataRow row = dtPermissions.Rows[0];
                            string newMo = ReadNewPermissions(row, "MO");
                            string newLanguage = ReadNewPermissions(row, "Language");
                            string newDiv = ReadNewPermissions(row, "Div");
                            string newSBU = ReadNewPermissions(row, "SBU");
                            string fileDistributionAllowed = ReadNewPermissions(row, "Allowed");

                            UserInformation currentUser = DSMUtilities.Utilities.GetUserInformation(DSMUtilities.Utilities.ConfigurationData.UserName);

                            if (currentUser != null)
                            {
                                // MO, Language, Div and SBU are compared exactly and
                                // case-sensitively, while Allowed is compared in lower case, so
                                // "True" matches a stored true.
                                havePermissionChanged = !newMo.Equals(currentUser.MO)
                                               || !newLanguage.Equals(currentUser.Language)
                                               || !newDiv.Equals(currentUser.Div)
                                               || !newSBU.Equals(currentUser.SBU)
                                               || !fileDistributionAllowed.ToLowerInvariant().Equals(currentUser.FileDistributionAllowed.ToLowerInvariantString());
                            }
                        }
                    }
                }
            }

            return havePermissionChanged;
        }

        internal static string ReadNewPermissions(DataRow drPermissions, string permissionName)
        {
            if (drPermissions[permissionName] == null)
            {
                return string.Empty;
            }

            // Asking for a column the table does not contain throws; a DBNull cell's ToString
            // gives an empty string.
            return drPermissions[permissionName].ToString();
        }

        internal static void ResetFileDistributionSequenceNumber()
        {
            IProxy<IDataUpdateTrackingProcess> proxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            // Uses the first tracking record of type "FileDistribution" with no service tool, or a
            // newly initialized record when none exists.
            var lastSequenceUpdate = proxy.Call(x => x.GetByTypeAndServiceTool("FileDistribution", null)).FirstOrDefault()
                ?? proxy.Call(x => x.InitializeDataUpdateTracking());
            
            // The type is set again so that a newly initialized record is saved as
            // FileDistribution.
            lastSequenceUpdate.DataType = "FileDistribution";
            lastSequenceUpdate.SequenceNumber = 0;

            proxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
        }
    }
}
