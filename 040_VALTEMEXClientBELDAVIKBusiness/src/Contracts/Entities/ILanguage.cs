namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Language interface.
    /// </summary>
    public interface ILanguage : IEntity<ILanguage>, IValidate
    {
        /// <summary>
        /// Gets or sets the code.
        /// According to ISO_639-1 two letter language code
        /// </summary>
        string TwoLetterLanguageCode
        {
            // Two-letter code, for example "en".
            get; set;
        }

        /// <summary>
        /// Gets or sets three letter language code
        /// </summary>
        string ThreeLetterLanguageCode
        {
            // Three-letter code, for example "eng".
            get; set;
        }

        /// <summary>
        /// Gets or sets language description.
        /// </summary>
        string Description
        {
            // Readable language name.
            get; set;
        }
    }
}
