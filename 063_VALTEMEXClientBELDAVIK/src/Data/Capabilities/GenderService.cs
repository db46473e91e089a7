using System.Linq;

using VALTEMEX.Data.Core;

using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	/// <summary>
	/// 	<para>
	/// 		Implements the <see cref="IGenderService"/> interface, which enables access to
	/// 		features provided by the <see cref="Gender"/> class.
	/// 	</para>
	/// 	<para>
	/// 		This class generates persisting entities.
	/// 	</para>
	/// </summary>
	internal class GenderService : ReadOnlyEntityService<IGender>, IGenderService
	{
		#region Construction

		/// <summary>
		/// 	Constructs the object.
		/// </summary>
		/// <param name="dac">
		///		database access component
		///	</param>
		public GenderService(IDataAccessComponent dac) : base(dac) { }

		#endregion

		#region Methods

		/// <summary>
		/// Returns one entity which has the passed code
		/// </summary>
		/// <param name="code">
		///		Code of the entity that must be found
		///	</param>
		/// <returns>
		///		Interface exposing properties of Gender
		/// </returns>
		public IGender FindByCode(string code)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// Perform filtration of resulting collection
				return
					(from m in da.Query<Gender>()
					 where m.Code == code
					 select m).FirstOrDefault();
			}
		}

		/// <summary>
		/// Returns all genders localized 
		/// </summary>
		/// <param name="threeLetterLanguageCode">
		///		An ISO639-2 code which refers to a language
		///		in which all results must be localized
		/// </param>
		/// <returns>
		///		Interface exposing properties of localization containing a description
		/// </returns>
		public System.Collections.Generic.IEnumerable<IGender> FindByLanguage(string threeLetterLanguageCode)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// The list is materialized first so that each gender can be given a description
				// while the same data access object is still open for the per-item localization
				// queries.
				var genders = da.Query<Entities.Gender>().ToList();

				foreach (var gender in genders)
				{
					// One localization query runs per gender, so three genders cost three extra
					// queries. The description is set on the loaded entity and is not saved here.
					gender.Description = Utility.GetLocalizedDescription(
						from gl in da.Query<Entities.GenderLocalization>()
						where gl.LocalizedEntity.Id == gender.Id
						select gl, threeLetterLanguageCode);
				}

				// The copy is returned before disposal, so callers never enumerate a query whose
				// connection has already been closed.
				return genders.ToList();
			}
		}

		/// <summary>
		/// Adds or updates Gender record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///	</param>
		/// <returns>
		///	Id of the added or updated record
		/// </returns>
		public long AddUpdateFromSync(string code)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// FindByCode uses its own data access object. An unknown code creates a new
				// gender, and a known code saves the existing one unchanged.
				var ct = FindByCode(code) ?? new Entities.Gender { Code = code };

				// Persist entity to the database
				return da.Save(ct);
			}
		}

		/// <summary>
		/// Adds or updates Gender localization record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///	</param>
		/// <param name="description">
		///		A localized description of the gender
		/// </param>
		/// <param name="threeLetterLanguageCode">
		/// A Three Letter Language Code
		/// </param>
		/// <returns>
		///	Id of the added or updated record
		/// </returns>
		public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// If no language has this code, language stays null, and a new localization would
				// be saved without a language.
				var language = (from l in da.Query<Entities.Language>() where l.ThreeLetterLanguageCode == threeLetterLanguageCode select l).FirstOrDefault();

				// The lookup is keyed by code plus language code, so only the first duplicate, if
				// any, is updated.
				var genderLocalization = (from gl in da.Query<Entities.GenderLocalization>()
										  where gl.LocalizedEntity.Code == code
										  where gl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
										  select gl).FirstOrDefault();

				// A new localization gets its parent from FindByCode, so the gender must already
				// be synced. Otherwise the parent is null.
				if (genderLocalization == null)
				{
					// Persist entity to the database
					return da.Save(
						new Entities.GenderLocalization
						{
							Description = description,
							Language = language,
							LocalizedEntity = this.FindByCode(code)
						});
				}

				// Only the description changes, and the language and parent stay as they are.
				genderLocalization.Description = description;

				// Persist entity to the database
				return da.Save(genderLocalization);
			}
		}

		/// <summary>
		/// Removes record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///		</param>
		public void DeleteFromSync(string code)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// The lookup runs on a separate data access object from the delete. The gender's
				// localizations are not removed here.
				var ct = this.FindByCode(code);

				// An unknown code is ignored, so deleting twice does no harm.
				if (ct != null) da.Delete(ct);
			}
		}

		/// <summary>
		/// Removes localization record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///	</param>
		/// <param name="threeLetterLanguageCode">
		///		A three letter language code
		/// </param>
		public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// A missing localization is ignored, and only the first match is deleted.
				var genderLocalization =
					(from gl in da.Query<Entities.GenderLocalization>()
					 where gl.LocalizedEntity.Code == code
					 where gl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
					 select gl).FirstOrDefault();

				// Delete localization
				if (genderLocalization != null)
					da.Delete(genderLocalization);
			}
		}

		#endregion
	}
}
