/*
 * Backs the licence agreement window in two modes. In accept mode the constructor loads a named
 * EULA file from the user's app-data folder. A missing or unreadable file falls back to the
 * default EULA and marks it IsDefault. In read-only mode it rebuilds the file name of the last
 * accepted DSM version from the current language, then falls back to English. ContinueCommand
 * records acceptance of a default EULA before closing the window. The validator requires
 * AcceptEULA only when the agreement is neither read-only nor default.
 */
using BELDAVIK.WPF.Core;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using DSMApplication.ViewModel;
using DSMUtilities;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using DSMUtilities.Localization;
using DSMApplication.Service.V1;
using DSMApplication.Service.Utilities;
using Microsoft.Windows.Controls;
using System;
using FluentValidation;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace DSMApplication.ViewModel
{
    public class EULAViewModel : DSMBaseViewModel
    {
        private readonly string _latestEulaFileName;
        private readonly ServiceTools _serviceTool;
        private string _eulaHeader;
        private string _eulaText;
        private bool _acceptEULA = false;
        public string EULAHeader
        {
            get
            {
                return _eulaHeader;
            }

            set
            {
                _eulaHeader = value;
                this.RaisePropertyChanged(() => EULAHeader);
            }
        }
        public string EULAText
        {
            get
            {
                return _eulaText;
            }

            set
            {
                _eulaText = value;
                this.RaisePropertyChanged(() => EULAText);
            }
        }
        public bool AcceptEULA
        {
            get
            {
                return _acceptEULA;
            }

            set
            {
                _acceptEULA = value;
                this.RaisePropertyChanged(() => AcceptEULA);
            }
        }

        /// <summary>
        /// The ReadOnly flag is intended to indicate that the EULA view to be displayed is for
        /// informative purposes only.
        /// </summary>
        public bool ReadOnly { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// The constructor controls if the form data is Read-Only or accept the EULA
        /// </summary>
        /// <param name="fileName">EULA_ENG_01.rtf</param>
        /// <param name="serviceTool">Reference the service tool used.</param>
        public EULAViewModel(string fileName, ServiceTools serviceTool, bool readOnly = false)
        {
            ReadOnly = readOnly;
            _latestEulaFileName = fileName;
            _serviceTool = serviceTool;

            // The header text differs between DSM itself and other service tools.
            EULAHeader = TranslationFactory.Instance.TranslationSupport.GetText(_serviceTool.Equals(ServiceTools.DSM)? "TXT_EULA_DESCRIPTION" : "TXT_EULA_TOOL_DESCRIPTION");

            if (!ReadOnly)
            {
                string eulaPath;
                // The literal name "default" selects the default EULA path directly, skipping the
                // app-data folder.
                if (_latestEulaFileName == "default")
                {
                    eulaPath = Utilities.GetDefaultEula();
                }
                else
                {
                    eulaPath = Path.Combine(StaticUtilities.LocalUserAppDataPath, @"DSM\EULA");
                    eulaPath = Path.Combine(eulaPath, _latestEulaFileName);
                }

                if (File.Exists(eulaPath))
                {
                    try
                    {
                        // The file content is returned as raw text, so RTF markup is kept as it
                        // is.
                        EULAText = LoadTextFile(eulaPath);
                    }
                    catch (Exception exception)
                    {
                        try
                        {
                            // The activity log call runs first, so if it throws, the default EULA
                            // is not loaded, EULAText stays unset and IsDefault stays false.
                            ServiceAccess.GetCurrentArmService().WriteActivityLog(ServiceTools.DSM.ToContract(), "Invalid EULA file, format is incorrect: " + _latestEulaFileName + " EULA path: " + eulaPath, "EULA Form", true);
                            eulaPath = Utilities.GetDefaultEula();
                            EULAText = LoadTextFile(eulaPath);
                            IsDefault = true;
                        }
                        catch (Exception e)
                        {
                            Logger.Error("error writing activity log", e);
                        }
                    }
                }
                else
                {
                    try
                    {
                        ServiceAccess.GetCurrentArmService().WriteActivityLog(ServiceTools.DSM.ToContract(), "Missing EULA file, file not found: " + _latestEulaFileName + " EULA path: " + eulaPath, "EULA Form", true);
                        // _latestEulaFileName is replaced with the default path here, and
                        // ContinueCommand later parses the version from that value.
                        _latestEulaFileName = Utilities.GetDefaultEula();
                        EULAText = LoadTextFile(_latestEulaFileName);
                        IsDefault = true;
                    }
                    catch (Exception exception)
                    {
                        Logger.Error("error writing activity log", exception);
                    }
                }
            }
            else if (ReadOnly)
            {
                ReadOnly = true;
                // The accepted version is always read for DSM, whatever service tool was passed
                // in.
                var latestVersion = GetLatestEULAAccepted(ServiceTools.DSM);
                var eulaPath = StaticUtilities.LocalUserAppDataPath + @"\DSM\EULA\";
                var currentCulture = CultureInfo.CurrentCulture;
                // For example, a French culture gives "fra" and version 02 gives EULA_FRA_02.rtf.
                fileName = "EULA_" + currentCulture.ThreeLetterISOLanguageName.ToUpper() + "_" + latestVersion + ".rtf";
                Logger.Info("loadLatestEULA() eulaPath: " + eulaPath);
                Logger.Info("loadLatestEULA() fileName: " + fileName);
                // An empty stored version means no EULA was ever accepted, so only a message is
                // shown and EULAText stays unset.
                if (latestVersion == "")
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_NOTACCEPTED_EULA"), "", MessageBoxButton.OK);
                }
                else // Check for current culture
                {
                    if (File.Exists(Path.Combine(eulaPath, fileName)))
                    {
                        EULAText = LoadTextFile(Path.Combine(eulaPath, fileName));
                    }
                    else //fall back on default language
                    {
                        // The "en" culture gives "eng", so the fallback name is
                        // EULA_ENG_<version>.rtf.
                        CultureInfo ci = new CultureInfo("en");
                        fileName = "EULA_" + ci.ThreeLetterISOLanguageName.ToUpper() + "_" + latestVersion + ".rtf";
                        if (File.Exists(Path.Combine(eulaPath, fileName)))
                        {
                            EULAText = LoadTextFile(Path.Combine(eulaPath, fileName));
                        }
                        else
                        {
                            MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_MISSING_EULA"), "", MessageBoxButton.OK);
                        }
                    }
                }
            }
        }

        private static string GetLatestEULAAccepted(ServiceTools serviceTool)
        {
            return Utilities.GetUserAttribute(Utilities.ConfigurationData.UserName, serviceTool, "DSMAcceptedEULAVersion");
        }

        public ICommand ContinueCommand
        {
            get
            {
                return new DelegateCommand
                (() =>
                {
                    if (IsDefault)
                    {
                        // The name is expected to look like EULA_XXX_ver.rtf with a three-letter
                        // code. For EULA_ENG_01.rtf, i = 0 + 9 = 9, l = 11 - 9 = 2, giving ver
                        // "01".
                        var i = _latestEulaFileName.IndexOf("EULA_") + 9;
                        var l = _latestEulaFileName.IndexOf(".rtf") - i;
                        var ver = _latestEulaFileName.Substring(i, l);

                        ServiceAccess.GetCurrentArmService().WriteActivityLog(ServiceTools.DSM.ToContract(), "Auto accept default EULA: " + _latestEulaFileName, "EULA Form", true);
                        // Stores that version as the latest accepted EULA for this service tool,
                        // so a default EULA counts as accepted without the checkbox.
                        Utilities.SetLatestEula("", _serviceTool, ver);
                        AcceptEULA = true;
                    }
                    // The window closes in every case; the caller reads AcceptEULA to see the
                    // outcome.
                    WPFWindowManager.Instance.CloseWindow(this);
                }
                );
            }
        }

        private static string LoadTextFile(string fileName)
        {
            // The reader is disposed by the using block, so the file is released even if reading
            // throws.
            using (StreamReader test = new StreamReader(fileName))
            {
                return test.ReadToEnd();
            }
        }
    }

    public class EULAViewModelValidations : AbstractValidator<EULAViewModel>
    {
        public EULAViewModelValidations()
        {
            // The check passes only when AcceptEULA is true, and is skipped for read-only views
            // and auto-accepted defaults.
            RuleFor(x => x.AcceptEULA).Must((x, y) => x.AcceptEULA).When(x => !x.ReadOnly && !x.IsDefault);
        }
    }
}
