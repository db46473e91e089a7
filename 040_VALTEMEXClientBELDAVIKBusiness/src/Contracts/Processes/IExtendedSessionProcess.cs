namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Session process contract
   /// </summary>
   public interface IExtendedSessionProcess
   {
      /// <summary>
      /// Opens a session that the following process calls rely on, so CloseSession should be paired
      /// with it.
      /// </summary>
      void OpenSession();
      void CloseSession();
   }
}
