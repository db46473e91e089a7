/*
 * Checks the connected SQL Server's product version and warns the user when it is below 16.0.0.
 * RunAsync queries the server and parses the version string. If the version is too low, it shows a
 * translated message dialog on the UI thread, and once EndDate has passed it also ends the
 * process. OnClose closes that same dialog, which is held in a single view model reused across
 * runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Castle.Core.Logging;
using Dapper;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.ViewModel;
using DSMUtilities;
using BELDAVIK.WPF.Core;
using static BELDAVIK.WPF.Core.Common.TranslationDictionary;
using VALTEMEX.Data.Core;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace DSMApplication.Custom.Packages
{
    /// <summary>
    /// Dapper fills these properties from the query's column aliases, so the alias names must match
    /// the property names.
    /// </summary>
    internal class SqlVersion
    {
        public string FullName { get; set; }
        public string ProductVersion { get; set; }
    }

    public class SqlCheck2022Package : DirectDataAccessService, ICustomPackage
    {
        private readonly ILogger _logger;

        private MessageViewModel _messageViewModel;

        public int Order => 1;
        
        public bool Deprecated => false;

        public string Key => "SqlCheck2022";


        public bool CanKill => true;

        public TimeSpan TimeToKill => TimeSpan.FromSeconds(300);
        
        /// <summary>
        /// Once this moment is reached, a too-low version makes RunAsync exit the application right
        /// after showing the warning.
        /// </summary>
        public DateTime EndDate => new DateTime(2026, 02, 18);

        public SqlCheck2022Package(IDataConfigurationReader dataConfigurationReader, ILogger logger) : base(dataConfigurationReader)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Created once and reused: RunAsync sets its button and heading text, and OnClose
            // closes the window bound to it.
            _messageViewModel = new MessageViewModel(Key, "", "", "");
        }

        public async Task RunAsync(bool direct, CancellationToken cancellationToken)
        {
            SqlVersion version;
            using (var connection = OpenConnection())
            {
                // Reads one row holding the full version banner and the numeric product version
                // string.
                version = connection.QueryFirst<SqlVersion>("SELECT @@VERSION as FullName, SERVERPROPERTY('productversion') as ProductVersion");
            }

            _logger.InfoFormat("SQL Version found: {0}", version.FullName);
            
            if (!SignificantVersion.TryParse(version.ProductVersion, out var parsedVersion))
            {
                _logger.WarnFormat("Could not parse SQL version: {0}", version.ProductVersion);
                return;
            }
            if (parsedVersion < new SignificantVersion(16, 0, 0))
            {
                _logger.WarnFormat("SQL version is too low: {0}", version.ProductVersion);
                // The translation key depends on the user type. After upper-casing, a direct user
                // gets "CUSTOM_SQLCHECK2022_DIRECT_MSG1" and any other user gets
                // "CUSTOM_SQLCHECK2022_INDIRECT_MSG1".
                var adminText = Utilities.IsDirectUser() ? string.Empty : "IN";
                var message = TranslationSupport.GetText($"CUSTOM_{Key}_{adminText}DIRECT_MSG1".ToUpper());
                _messageViewModel.YesButton = TranslationSupport.GetText("AUTH_BTN_OK");
                _messageViewModel.LargeHeading = message;
                // The dialog is marshalled to the application dispatcher because the runner calls
                // RunAsync from a thread-pool task, and WPF windows belong to the UI thread.
                await Application.Current.Dispatcher.InvokeAsync(() => WPFWindowManager.Instance.ShowDialogWindow(DSMViewList.Message, _messageViewModel), DispatcherPriority.Normal, cancellationToken);
                
                if (DateTime.Now >= EndDate)
                {
                    _logger.WarnFormat("SQL version is too low and the end date has passed: {0}", EndDate);
                    // Ends the whole process with exit code 0.
                    Environment.Exit(0);
                }
            }
        }

        public async Task OnClose(CancellationToken cancellationToken)
        {
            await Application.Current.Dispatcher.InvokeAsync(() => WPFWindowManager.Instance.CloseWindow(_messageViewModel), DispatcherPriority.Normal, cancellationToken);
        }
    }
}
