/*
 * Supplies the assignments service URI; the assignments client factory prefers it over app
 * settings.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IAssignmentsServiceConfig
    {
        Uri AssignmentsServiceUri { get; }
    }
}
