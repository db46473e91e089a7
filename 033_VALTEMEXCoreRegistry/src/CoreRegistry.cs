namespace VALTEMEX.Core.Registry
{
  /// <summary>
  /// Class used to configure all core functionality references.
  /// </summary>
  public class CoreRegistry : IRegistry
  {
    /// <summary>
    /// Method used to configure all core functionality references on the <paramref name="container"/>.
    /// </summary>
    /// <param name="container">Container onto which core functionalities should be registered.</param>
    public void Register(IContainer container)
    {
      // Maps IExceptionHandlerReader to AppConfigExceptionHandlerReader, so every component
      // resolving the interface reads its exception-handling rules from the application's
      // configuration file.
      container.Register<IExceptionHandlerReader, AppConfigExceptionHandlerReader>(true);
    }
  }
}
