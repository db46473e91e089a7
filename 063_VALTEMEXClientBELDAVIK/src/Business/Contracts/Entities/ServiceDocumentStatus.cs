/*
 * Lists service document states, numbered from 1 so that a default 0 value matches none of them.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;
    using System;

    #endregion

    public enum ServiceDocumentStatus
    {
        [AdditionalKey("In Progress")]
        InProgress = 1,

        Finished = 2,

        Suspended = 3
    }
}
