/*
 * Starts the document generator from positional command-line arguments and turns unhandled UI
 * exceptions into one message box followed by process exit. OnStartup validates the token through
 * the utilities service and checks that the local XML template exists. For New, Resume and NewFrom
 * states it loads the device through the ARM service client, and for Resume and NewFrom it also
 * loads the queued document. The results go onto a MainViewModel that becomes the static window's
 * DataContext. The exception handler reads translations back from that DataContext, so translated
 * messages depend on the view model already being attached.
 */
using DocGenerator.Core;
using DocGenerator.Core.Common;
using DocGenerator.Core.Exceptions;
using DocGenerator.Core.Model;
using DocGenerator.Core.Service;
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.Service.Clients;
using DocGenerator.Core.Service.UtilitiesService;
using ServiceTools = DocGenerator.Core.Service.UtilitiesService.ServiceTools;
using DocGenerator.Core.ViewModels;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Schema;

namespace DocGenerator.UI
{
   /// <summary>
   /// Interaction logic for App.xaml
   /// </summary>
   public partial class App : Application
   {
      /// <summary>
      /// State words from argument 1, matched case-insensitively in OnStartup; Suspended is instead
      /// compared with a queue entry's status in CertificateData.
      /// </summary>
      public const string Resume = "Resume";
      public const string New = "New";
      public const string Suspended = "Suspended";
      public const string NewFrom = "NewFrom";
      /// <summary>
      /// Static so the static Close and Context can reach it; it stays null until token validation
      /// has passed.
      /// </summary>
      private static MainWindow _window;
      MainViewModel MainVM;
      /// <summary>
      /// Resolved from Proxy.Current on first use of ServiceClient and reused afterwards; Logger
      /// caches the same way.
      /// </summary>
      private static IServiceClientFactory _serviceClient;
      private ILogger _logger;

      /// <summary>
      /// Set by the first unhandled exception, so any later one is marked handled and goes straight
      /// to Close without logging or another message.
      /// </summary>
      private static bool HasErrorOccurred { get; set; }

      public App()
      {
         // Exceptions left unhandled on the UI dispatcher, including those thrown by OnStartup's
         // checks, arrive in AppDispatcherUnhandledException.
         DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(AppDispatcherUnhandledException);
      }

      public static IServiceClientFactory ServiceClient => _serviceClient ?? (_serviceClient = Proxy.Current.Get<IServiceClientFactory>());
      public ILogger Logger => _logger ?? (_logger = Proxy.Current.Get<ILogger>());

      /// <summary>
      /// Gets or sets the context.
      /// </summary>
      /// <value>The context.</value>
      static MainViewModel Context
      {
         // Returns null before the window exists or when its DataContext is some other type.
         get { return App._window?.DataContext as MainViewModel; }
         set { App._window.DataContext = value; }
      }

      private void ShowMessage(string message, string title = "")
      {
         MessageBoxResult result = MessageBox.Show(message, title, MessageBoxButton.OK);
      }

      private void AppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
      {
         // Marking the exception handled stops WPF's default crash handling; the process still
         // ends through Close below.
         if (e.Handled == false)
         {
            e.Handled = true;
            if (HasErrorOccurred == false)
            {
               HasErrorOccurred = true;
               // If no logger resolves, no message is shown either and the application just exits.
               if (Logger != null)
               {
                  Logger.LogError(e.Exception.ToString());
                  // DisplayableException is tested first and only with a context because its text
                  // comes from Context.Translations; without a context it reaches the fixed
                  // English message at the end.
                  if (e.Exception is DocGenerator.Core.Exceptions.DisplayableException && Context != null)
                  {
                     DisplayableException de = e.Exception as DisplayableException;
                     this.ShowMessage(de.GetTranslatedMessage(Context.Translations));
                  }
                  else if (e.Exception is TranslationsNotFoundException)
                  {
                     // Plain English here, since the translations themselves are unavailable.
                     this.ShowMessage("No Translations could be found.  Please ensure that the sync process has fully completed before continuing.", "Translations Not Found");
                  }
                  else if (e.Exception is XmlException)
                  {
                     // The resource keys XmlSyntaxMessage and XmlValidationErrorMessage are
                     // resolved against Context.Translations.
                     DisplayableException de = new DisplayableException("XmlSyntaxMessage");
                     this.ShowMessage(de.GetTranslatedMessage(Context.Translations));
                  }
                  else if(e.Exception is XmlSchemaValidationException)
                  {
                     DisplayableException de = new DisplayableException("XmlValidationErrorMessage");
                     this.ShowMessage(de.GetTranslatedMessage(Context.Translations));
                  }
                  else if (Context != null)
                  {
                     DisplayableException de = new DisplayableException("GenericErrorMessage");
                     this.ShowMessage(de.GetTranslatedMessage(Context.Translations));
                  }
                  else
                  {
                     // Fallback when no view model exists yet, for example when the token check
                     // fails, so nothing can be translated.
                     ShowMessage("An error has occurred and proccessing of the certificate cannot continue.", String.Empty);
                  }
               }
            }
            Close();
         }
      }

      /// <summary>
      /// Closes this instance.
      /// </summary>
      private static void Close()
      {
         // With a window, exit is hooked to its Closed event and the window closed first, letting
         // its closing handlers run; the Environment.Exit(1) after this block ends the process
         // with code 1 in either case.
         if (App._window != null)
         {
            _window.Closed += (sender, args) =>
            {
               Environment.Exit(1);
            };

            _window.Close();
         }

         Environment.Exit(1);
      }

      protected override void OnStartup(StartupEventArgs e)
      {
         // this hack allows the hon right to left support language attribute to be passed to the usercontrol and window.
         FrameworkElement.LanguageProperty.OverrideMetadata(
       typeof(FrameworkElement), new FrameworkPropertyMetadata(
         XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
         // A 1x1 transparent, borderless window hidden from the taskbar is shown before anything
         // else; it is never closed here.
         var wnd = new Window()
         {
            AllowsTransparency = true,
            Background = Brushes.Transparent,
            WindowStyle = WindowStyle.None,
            Top = 0,
            Left = 0,
            Width = 1.0,
            Height = 1.0,
            ShowInTaskbar = false,
         };

         wnd.Show();
         base.OnStartup(e);

         // Argument positions: 0 token, 1 state word, 2 device id, 3 document name, 4 certificate
         // id, 5 default service provider; missing ones read as null.
         string token = e.Args.ElementAtOrDefault(0);
         string state = e.Args.ElementAtOrDefault(1);
         int id;
         // A missing or non-numeric id leaves id at 0.
         int.TryParse(e.Args.ElementAtOrDefault(2), out id);

         // Example: "resume" gives ResumeSuspended; any other word such as "Suspended" leaves
         // None, which skips all device and queue lookups below.
         DocumentStatus status = DocumentStatus.None;
         if (state.Equals(App.New, StringComparison.InvariantCultureIgnoreCase))
         {
            status = DocumentStatus.New;
         }

         if (state.Equals(App.Resume, StringComparison.InvariantCultureIgnoreCase))
         {
            status = DocumentStatus.ResumeSuspended;
         }

         if (state.Equals(App.NewFrom, StringComparison.InvariantCultureIgnoreCase))
         {
            status = DocumentStatus.NewFrom;
         }

         using (IUtilitiesServiceClient client = Proxy.Current.Get<IUtilitiesServiceClient>())
         {
            // An empty token is rejected without calling the service; a failure exits before any
            // view model exists, so the untranslated message is used.
            if (string.IsNullOrEmpty(token) || !client.Service.IsTokenValid(ServiceTools.DocGenerator, token))
            {
               this.ShowMessage("There was an error validating the authentication token.");
               Close();
               return;
            }
         }

         // Initialize Language instance.
         var language = Proxy.Current.Get<ILanguageInstance>();
         language.Initialize(String.Empty);

         _window = new MainWindow();

         //set up main viewModel
         MainVM = new MainViewModel();
         // From here on Context is non-null, which lets the exception handler translate later
         // DisplayableExceptions.
         _window.DataContext = MainVM;

         string docName = e.Args.ElementAtOrDefault(3);

         var localConfigPath = Proxy.Current.Factory.CreateProxy<IDsmUtilitiesWrapper>().Call(x => x.LocalUserAppDataConfigPath);
         // Example: docName "Boiler" under config path C:\Cfg gives
         // C:\Cfg\ServiceDocuments\DocGenerator\boiler\Boiler.xml, with the folder lowercased and
         // the file name keeping its case.
         string docPath = string.Format(@"{0}\ServiceDocuments\DocGenerator\{1}\{2}.xml", localConfigPath, docName.ToLower(), docName);
         if (!File.Exists(docPath))
         {
            throw new DocGenerator.Core.Exceptions.DisplayableException("MISSINGDOCUMENTTEMPLATE", Context.Translations);
         }
         //preliminary document.
         string docId = null;
         int certId;
         int.TryParse(e.Args.ElementAtOrDefault(4), out certId);
         string defaultServiceProvider = e.Args.ElementAtOrDefault(5);
         Device device = null;
         string incompleteXmlFile = string.Empty;
         
         // With status None, device stays null and the data file empty when the view model is
         // initialised.
         if (status == DocumentStatus.New || status == DocumentStatus.ResumeSuspended || status == DocumentStatus.NewFrom)
         {
            using (IArmServiceClient client = ServiceClient.GetArmServiceClient())
            {
               // Looked up by the id from argument 2, which is 0 when that argument was missing or
               // not a number.
               device = client.Service.GetDeviceById(id);
            }
            if (device == null)
            {
               throw new DisplayableException("DeviceDoesNotExist");
            }
            if (device.Customer == null)
            {
               throw new DisplayableException("CustomerDoesNotExist");
            }

            // Resume takes both the stored file path and document id; NewFrom takes only the file
            // path and leaves docId null.
            if (status == DocumentStatus.ResumeSuspended || status == DocumentStatus.NewFrom)
            {
               var queueDocument = CertificateData(status, certId);
               if (status == DocumentStatus.ResumeSuspended)
               {
                  incompleteXmlFile = queueDocument.FilePath;
                  docId = queueDocument.DocumentId;
               }
               else
               {
                  incompleteXmlFile = queueDocument.FilePath;
               }
            }
         }
         MainVM.DocName = docName;
         MainVM.DocPath = docPath;
         MainVM.DataDocument = incompleteXmlFile;
         MainVM.DefaultServiceProvider = defaultServiceProvider;

         // FileVersion of the UI assembly, passed to InitMainViewModel.
         string version = FileVersionInfo.GetVersionInfo(typeof(App).Assembly.Location).FileVersion;
         MainVM.InitMainViewModel(status, docId, version, device);
         // The main window appears only after InitMainViewModel has returned.
         _window.Show();
      }

      /// <summary>
      /// Looks up the queue entry by certificate id. It throws DocumentDoesNotExist when missing
      /// and, when resuming, DocumentNotResumable unless its status is Suspended.
      /// </summary>
      private ServiceDocumentQueue CertificateData(DocumentStatus status, int certId)
      {
         // The client is disposed even when a DisplayableException leaves the using block.
         using (IArmServiceClient client = ServiceClient.GetArmServiceClient())
         {
            var queueDocument = client.Service.GetServiceDocumentQueue(certId);
            if(queueDocument == null)
            {
               throw new DisplayableException("DocumentDoesNotExist");
            }

            // The status check applies only to resuming; NewFrom accepts a queue entry in any
            // status.
            if (status == DocumentStatus.ResumeSuspended && !queueDocument.Status.Equals(Suspended, StringComparison.InvariantCultureIgnoreCase))
            {
               throw new DisplayableException("DocumentNotResumable");
            }
            return queueDocument;
         }
      }
   }
}
