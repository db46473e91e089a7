using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.ValueMap;

namespace PRIRONOR.Certificates.Metadata
{
    /// <summary>
    /// Maps certificate languages to .NET culture names and back. Languages missing from the table
    /// have no culture, and cultures missing from it have no language.
    /// </summary>
    public static class CertificateLanguageExtender
    {
        /// <summary>
        /// Forward lookups go from language to culture name. Reverse lookups compare
        /// CultureInfo.Name against these strings, so an entry counts only if a culture's Name
        /// equals it exactly.
        /// </summary>
        private static readonly Map<CertificateLanguage, string> LanguageToCultureMap = new Map<CertificateLanguage, string>(new Dictionary<CertificateLanguage, string>
        {
            // Language      Terminology Code    LCID    Aliases
            {CertificateLanguage.ENU, "en-US"},     //  ENU (English, United States)    1033
            {CertificateLanguage.CHS, "zh-CHS"},    //  CHS (Chinese, Simplified)   2052
            {CertificateLanguage.CHT, "zh-CHT"},    //  CHT (Chinese, Traditional)  1028
	        {CertificateLanguage.CSY, "cs-CZ"},     //  CSY (Czech)  1029    Czech
	        {CertificateLanguage.DAN, "da-DK"},     //  DAN (Danish) 1030
	        {CertificateLanguage.DEU, "de-DE"},     //  DEU (German, Germany)    1031    German
	        {CertificateLanguage.DEA, "de-AT"},     //  DEA (German, Austria)    3079    
	        {CertificateLanguage.DES, "de-CH"},     //  DES (German, Switzerland)    2055    
	        {CertificateLanguage.ESN, "es-ES"},     //  ESN (Spanish, Spain, Traditional Sort)   3082    Spanish
	        {CertificateLanguage.ESM, "es-MX"},     //  ESM (Spanish, Mexico)    2058    Also ESM (Spanish, Mexico)
	        {CertificateLanguage.ESO, "es-CO"},     //  ESO (Spanish, Colombia)  9226    
	        {CertificateLanguage.FRA, "fr-FR"},     //  FRA (French, France) 1036    French
	        {CertificateLanguage.FRC, "fr-CA"},     //  FRC (French, Canada) 3084    Canada
	        {CertificateLanguage.FRS, "fr-CH"},     //  FRS (French, Switzerland)    4108    
	        {CertificateLanguage.FRB, "fr-BE"},     //  FRB (French, Belgium)    2060    
	        {CertificateLanguage.HRV, "hr-HR"},     //  HRV (Croatian)   1050    Croatia
	        {CertificateLanguage.HUN, "hu-HU"},     //  HUN (Hungarian)  1038    Hungary
            {CertificateLanguage.ITA, "it-IT"},     //  ITA (Italian, Italy) 1040    Italian
	        {CertificateLanguage.ITS, "it-CH"},     //  ITS (Italian, Switzerland)   2064    
	        {CertificateLanguage.JPN, "ja-JP"},     //  JPN (Japanese)   1041    Japan
	        {CertificateLanguage.KOR, "ko-KR"},     //  KOR (Korean) 1042    Korea
	        {CertificateLanguage.NLD, "nl-NL"},     //  NLD (Dutch, Netherlands) 1043    Dutch
	        {CertificateLanguage.NLB, "nl-BE"},     //  NLB (Flemish)    2067    Flemish
	        {CertificateLanguage.PLK, "pl-PL"},     //  PLK (Polish) 1045    Poland
	        {CertificateLanguage.PTB, "pt-BR"},     //  PTB (Portuguese, Brazil) 1046    Brazilian Portuguese
	        {CertificateLanguage.RUS, "ru-RU"},     //  RUS (Russian)    1049    Russian
	        {CertificateLanguage.SKY, "sk-SK"},     //  SKY (Slovak) 1051    Slovakia
	        {CertificateLanguage.SLV, "sl-SI"},     //  SLV (Slovenian)  1060    Slovenia
	        {CertificateLanguage.SVE, "sv-SE"},     //  SVE (Swedish, Sweden)    1053    Swedish
	        {CertificateLanguage.THA, "th-TH"},     //  THA (Thai)   1054    Thai
	        {CertificateLanguage.TRK, "tr-TR"},     //  TRK (Turkish)    1055    Turkish
	        {CertificateLanguage.NOR, "nb-NO"},     //  NOR (Norwegian Bokmål)   1044    Norwegian
	        {CertificateLanguage.ARA, "ar-SA"},     //  ARA (Arabic) 1025    Arabic
	        {CertificateLanguage.BUL, "bg-BG"},     //  BUL (Bulgarian)  1026    Bulgarian
	        {CertificateLanguage.EST, "et-EE"},     //  EST (Estonian)   1061    Estonian
	        {CertificateLanguage.GRC, "el-GR"},     //  GRC (Greek)  1032    Greek
	        {CertificateLanguage.IDN, "id-ID"},     //  IDN (Indonesian) 1057    Indonesian
	        {CertificateLanguage.FIN, "fi-FI"},     //  FIN (Finnish)    1035    Finnish
	        {CertificateLanguage.LVA, "lv-LV"},     //  LVA (Latvian)    1062    Latvian
	        {CertificateLanguage.LTU, "lt-LT"},     //  LTU (Lithuanian) 1063    Lithuanian
	        {CertificateLanguage.ROU, "ro-RO"},     //  ROU (Romanian)   1048    Romanian
	        {CertificateLanguage.ROM, "ro-RO "},     //  ROM (Romanian)   1048    Romany
	        {CertificateLanguage.VNM, "vi-VN"},     //  VNM (Vietnamese, Vietnam)    1066    Vietnamese
	        {CertificateLanguage.ZHH, "yue"},       //  ZHH (Chinese, Hong Kong S.A.R.)  3076    
	        {CertificateLanguage.ESP, "es"},        //  ESP (Spanish, Traditional Sort)  3082    Spanish
	        {CertificateLanguage.VIE, "vi-VI"},        //  VIE (Vietnamese)
	        {CertificateLanguage.TUR, "tr-TK"},        //  TUR (Turkish)

        });

        /// <summary>
        /// Strict form: throws ArgumentOutOfRangeException when the language has no entry, instead
        /// of returning null.
        /// </summary>
        public static CultureInfo ToCultureInfo(this CertificateLanguage language)
        {
            var c = ToCultureInfo(language, null);
            if (c == null)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.LanguageHasNoCulture, language));
            return c;
        }

        /// <summary>
        /// Returns defaultCultureInfo (which may be null) for a language with no entry. The stored
        /// name is trimmed before the culture is built, and building it can still throw if the
        /// runtime doesn't know the name.
        /// </summary>
        public static CultureInfo ToCultureInfo(this CertificateLanguage language, CultureInfo defaultCultureInfo)
        {
            string name;
            if (!LanguageToCultureMap.Forward.TryGet(language, out name))
                return defaultCultureInfo;
            // For example, ENU gives new CultureInfo("en-US").
            return new CultureInfo(name.Trim());
        }

        /// <summary>
        /// Strict string form. The name is first converted to the enum, then it throws if no
        /// culture results.
        /// </summary>
        public static CultureInfo ToCultureInfo(this string language)
        {
            var c = ToCultureInfo(language, null);
            if (c == null)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.LanguageHasNoCulture, language));
            return c;
        }

        /// <summary>
        /// Only checks the table. It doesn't build the culture, so it can return true for a name
        /// the runtime would reject.
        /// </summary>
        public static bool HasCultureInfo(this CertificateLanguage language)
        {
            string name;
            return LanguageToCultureMap.Forward.TryGet(language, out name);
        }

        /// <summary>
        /// The text goes through the case-insensitive converter, so "deu" gives de-DE. Any failure
        /// from converting unknown text comes from the converter itself.
        /// </summary>
        public static CultureInfo ToCultureInfo(this string language, CultureInfo defaultCultureInfo)
        {
            var cl = CertificateLanguageConverter.Instance.ConvertToEnum(language);
            return ToCultureInfo(cl, defaultCultureInfo);
        }

        /// <summary>
        /// Strict reverse lookup by CultureInfo.Name: en-US gives ENU. Neutral or unlisted cultures
        /// such as "en" or "en-GB" throw.
        /// </summary>
        public static CertificateLanguage ToCertificateLanguage(this CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException(nameof(cultureInfo));

            CertificateLanguage language;
            if (LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out language))
                return language;
            throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.CultureHasNoMatchinLanguage, cultureInfo.Name));
        }

        /// <summary>
        /// Non-throwing check that matches ToCertificateLanguage, apart from the null argument
        /// check.
        /// </summary>
        public static bool HasCertificateLanguage(this CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException(nameof(cultureInfo));

            CertificateLanguage language;
            return LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out language);
        }

        /// <summary>
        /// Same lookup as the strict overload, but returns defaultLanguage when there is no match.
        /// A null culture still throws.
        /// </summary>
        public static CertificateLanguage ToCertificateLanguage(this CultureInfo cultureInfo, CertificateLanguage defaultLanguage)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException(nameof(cultureInfo));

            CertificateLanguage language;
            if (!LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out language))
                return defaultLanguage;
            return language;
        }
    }

}
