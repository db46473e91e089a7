namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// The model type localization service interface.
    /// </summary>
    public interface IModelTypeLocalizationService
    {

        /// <summary>
        /// Gets the model Type Localizations by currently selected language
        /// </summary>
        /// <returns>List of model Type Localizatioins</returns>
        IList<IModelTypeLocalization> GetAllModelTypeLocalizations();

        /// <summary>
        /// Gets the model Type Localizations by identifier.
        /// </summary>
        /// <param name="id">Identifier  of model Type Localizations.</param>
        /// <returns>Contract of modelTypeLocalization</returns>
        IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id);

        /// <summary>
        /// Adds or updates a model Type Localization from a server download.
        /// </summary>
        /// <param name="download">Tupple that contains the localization downloaded from the server.</param>
        /// <returns>The model type localization identifier.</returns>
        long AddUpdateModelTypeLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Deletes a ModelType from a DownloadContract.
        /// </summary>
        /// <param name="name">The ModelType's name to be deleted.</param>
        /// <param name="threeLetterLanguageCode">The ModelType's three letters language code.</param>
        void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode);

        /// <summary>
        /// Gets all the model types by the current language
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language code</param>
        /// <returns>All the model types for the current language</returns>
        List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode);

        /// <summary>
        /// Gets all of the model types by the current language
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letters code of the current language</param>
        /// <returns>The model types by the current language</returns>
        List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string threeLetterLanguageCode);
    }
}
