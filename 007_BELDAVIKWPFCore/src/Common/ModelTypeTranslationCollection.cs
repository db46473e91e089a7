/*
 * Holds the translations of model type names for the current UI language, keyed by model type
 * name. The first use of Current builds the one instance, and building it loads every translation
 * for the current language's code through a service proxy. The instance then listens for language
 * changes and reloads. GetTranslation reads from the dictionary that this loading fills.
 */
using System.Collections.Generic;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace BELDAVIK.WPF.Core.Common
{
	public class ModelTypeTranslationCollection
	{
		private static ModelTypeTranslationCollection _current;

		private ModelTypeTranslationCollection()
		{
			List<ModelTypeLocalizationContract> modelTypeTranslationsResult;
			var lang = TranslationFactory.Instance.TranslationSupport.CurrentLanguage;
			modelTypeTranslationsResult = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelTypeLocalizationProcess>().Call(x => x.GetAllByThreeLetterLanguageCode(lang.Code));

			Translations = new Dictionary<string, ModelTypeLocalizationContract>();
			foreach (var item in modelTypeTranslationsResult)
			{
				// Dictionary.Add throws if the service returns the same model type name twice.
				Translations.Add(item.ModelTypeName, item);
			}

			TranslationFactory.Instance.TranslationSupport.LanguageUpdated += TranslationSupportOnLanguageUpdated;
		}

		/// <summary>
		/// Inserts new names and overwrites existing ones; a name missing from the new language's
		/// result keeps its translation from the earlier language.
		/// </summary>
		private void TranslationSupportOnLanguageUpdated(object sender, System.EventArgs e)
		{
			var lang = TranslationFactory.Instance.TranslationSupport.CurrentLanguage;
			var result = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelTypeLocalizationProcess>().Call(x => x.GetAllByThreeLetterLanguageCode(lang.Code));
				foreach (var item in result)
				{
					if (!Translations.ContainsKey(item.ModelTypeName))
					{
						Translations.Add(item.ModelTypeName, item);
					}
					else
					{
						Translations[item.ModelTypeName] = item;
					}
				}
		}

		public static ModelTypeTranslationCollection Current
		{
			// The first access makes the service call, so this getter can block or throw.
			get { return _current ?? (_current = new ModelTypeTranslationCollection()); }
		}

		public Dictionary<string, ModelTypeLocalizationContract> Translations { get; private set; }

		/// <summary>
		/// Returns null for a null or empty name, or for a name that has no entry.
		/// </summary>
		public string GetTranslation(string name)
		{
			if (!string.IsNullOrEmpty(name) && Translations.ContainsKey(name))
			{
				return Translations[name].Translation;
			}
			return null;
		}
	}
}
