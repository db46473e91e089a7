/*
 * Dimensioner types are listed, found by type name or by long id plus language, and written from
 * downloads with separate calls for types and localizations.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDimensionerTypeService
    {
        IEnumerable<IDimensionerType> GetAllDimensionerType();

        IDimensionerType GetDimensionerTypeByType(string name);

        long AddUpdateDimensionerTypeDownload(string code);

        long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Uses a raw long id rather than a typed Identifier, and needs a language code.
        /// </summary>
        IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode);

        void DeleteDimensionerType(string code);

        /// <summary>
        /// Deletes one localization, addressed by code plus language.
        /// </summary>
        void DeleteDimensionerTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
