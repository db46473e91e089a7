using BELDAVIK.WPF.Navigation;
using DSMApplication.View;


namespace DSMApplication
{
  /// <summary>
  /// Each property returns a new ViewList every time it is read, so callers never share or change a
  /// common instance.
  /// </summary>
  public class DSMViewList
  {
    /// <summary>
    /// Gets the ViewList representing the MainWindow.
    /// </summary>
    public static ViewList MainWindow => new ViewList { ViewName = typeof(MainWindow) };

    /// <summary>
    /// Gets the ViewList representing the base EULA Message panel for our framework.
    /// </summary>
    public static ViewList EULA => new ViewList { ViewName = typeof(EULAView) };

    /// <summary>
    /// Gets the ViewList representing the base Message panel for our framework.
    /// </summary>
    public static ViewList Message => new ViewList { ViewName = typeof(MessageView) };

    /// <summary>
    /// Gets view list for Signature Capture (from WPF.Core project)
    /// <note>
    /// The view has to be the datatempate class - we have to have a data context class
    /// </note>
    /// </summary>
    public static ViewList SignatureCapture => new ViewList { ViewName = typeof(BELDAVIK.WPF.Core.Views.SignatureCapture.SignatureCaptureView) };
  }
}
