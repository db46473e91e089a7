using System;

namespace VALTEMEX.WPF.Core.DataModels
{
    /// <summary>
    /// A text shown in a report or a view, already translated. It is XML-serialized with the data it
    /// belongs to, and cloned with it.
    /// </summary>
    [Serializable]
    public class TranslatableItem : ICloneable
    {
        public TranslatableItem()
        {
        }

        public TranslatableItem(string translationValue)
        {
            TranslationValue = translationValue;
        }

        /// <summary>The translated text.</summary>
        public string TranslationValue { get; set; }

        public virtual object Clone() => new TranslatableItem(TranslationValue);
    }

    /// <summary>
    /// A translated value of any type, e.g. a string label of a dimensioning or barcode drawing.
    /// </summary>
    [Serializable]
    public class GenericTranslatableItem<T> : ICloneable
    {
        public GenericTranslatableItem()
        {
        }

        public GenericTranslatableItem(T translationValue)
        {
            TranslationValue = translationValue;
        }

        /// <summary>The translated value.</summary>
        public T TranslationValue { get; set; }

        public virtual object Clone() => new GenericTranslatableItem<T>(TranslationValue);
    }
}
