/*
 * Describes the optional conditions for listing service documents. Null values and empty sets
 * impose no restriction, and the sets are HashSets, so adding the same code or status twice has no
 * effect.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.DataAccess
{
    public class ServiceDocumentsFilter
    {
        public ICollection<string> DocumentTypeCodes { get; } = new HashSet<string>();

        public int? DeviceId { get; set; }

        public DateTime? ModifiedDateFrom { get; set; }

        public DateTime? ModifiedDateTo { get; set; }

        public ICollection<ServiceDocumentStatus> Statuses { get; } = new HashSet<ServiceDocumentStatus>();

        public bool? Cancelled { get; set; }

        public bool? Printed { get; set; }

        public bool? Transferred { get; set; }

    }
}
