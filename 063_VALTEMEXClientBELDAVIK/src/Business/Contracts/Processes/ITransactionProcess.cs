/*
 * Declares transaction control: begin, commit, roll back and close.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ITransactionProcess
    {
        void BeginTransaction();

        void Commit();

        void Rollback();

        void Close();
    }
}
