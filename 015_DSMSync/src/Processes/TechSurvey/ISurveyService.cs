/*
 * Generic request-based download of a typed result, and an upload that reports success as a bool.
 */
using System.Threading.Tasks;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    public interface ISurveyService
    {
        Task<T> Download<T>(BasicRequest request);
        Task<bool> Upload<T>(T entity);
    }
}
