/*
 * Declares a sales organization: its code, names, service provider and business group, address,
 * and the two document references CsaDoc and CoverPageDoc, all as strings.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SalesOrg entity.
    /// </summary>
    public interface ISalesOrg : IEntity, IEntity<ISalesOrg>
    {
        String ServiceProvider { get; set; }
        String Code { get; set; }
        String Name { get; set; }
        String CsaDoc { get; set; }
        String CoverPageDoc { get; set; }
        String SalesOrgCommonName { get; set; }
        String ServiceProviderBusinessGroup { get; set; }
        String Address { get; set; }
    }
}
