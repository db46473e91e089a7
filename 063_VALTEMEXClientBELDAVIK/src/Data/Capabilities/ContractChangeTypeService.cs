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
	/// 		Implements the <see cref="IContractChangeTypeService"/> interface, which enables access to
	/// 		features provided by the <see cref="ContractChangeType"/> class.
	/// 	</para>
	/// 	<para>
	/// 		This class generates persisting entities.
	/// 	</para>
	/// </summary>
	internal class ContractChangeTypeService : ReadOnlyEntityService<IContractChangeType>, IContractChangeTypeService
	{
		#region Construction

		/// <summary>
		/// 	Constructs the object.
		/// </summary>
		/// <param name="dac">
		///		database access component
		///	</param>
		public ContractChangeTypeService(IDataAccessComponent dac) : base(dac) { }

		#endregion

		#region Methods

		/// <summary>
		/// Returns one entity which has the passed code
		/// </summary>
		/// <param name="code">
		///		Code of the entity that must be found
		///	</param>
		/// <returns>
		///		Interface exposing properties of ContractChangeType
		/// </returns>
		public IContractChangeType FindByCode(string code)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// Perform filtration of resulting collection
				return
					(from m in da.Query<ContractChangeType>()
					 where m.Code == code
					 select m).FirstOrDefault();
			}
		}

		/// <summary>
		/// Returns all contract change types localized 
		/// </summary>
		/// <param name="threeLetterLanguageCode">
		///		An ISO639-2 code which refers to a language
		///		in which all results must be localized
		/// </param>
		/// <returns>
		///		Interface exposing properties of localization containing a description
		/// </returns>
		public System.Collections.Generic.IEnumerable<IContractChangeType> FindByLanguage(string threeLetterLanguageCode)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// The list is materialized first so that each change type can be given a
				// description while the same data access object is still open for the per-item
				// localization queries.
				var contractChangeTypes = da.Query<Entities.ContractChangeType>().ToList();

				foreach (var contractChangeType in contractChangeTypes)
				{
					// One localization query runs per change type, so five types cost five extra
					// queries. The description is set on the loaded entity and is not persisted
					// here.
					contractChangeType.Description = Utility.GetLocalizedDescription(
						from cctl in da.Query<Entities.ContractChangeTypeLocalization>()
						where cctl.LocalizedEntity.Id == contractChangeType.Id
						select cctl, threeLetterLanguageCode);
				}

				// The copy is returned before disposal, so callers never enumerate a query whose
				// connection has already been closed.
				return contractChangeTypes.ToList();
			}
		}

		/// <summary>
		/// Adds or updates ContractChangeType record using a code as transfered from SAP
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
				// record, and a known code saves the existing one unchanged.
				var cct = FindByCode(code) ?? new Entities.ContractChangeType { Code = code };

				// Persist entity to the database
				return da.Save(cct);
			}
		}

		/// <summary>
		/// Adds or updates ContractChangeType localization record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///	</param>
		/// <param name="description">
		///		A localized description of the contract change type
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

				// The lookup is keyed by code plus language code. If duplicates exist, only the
				// first is updated.
				var contractChangeTypeLocalization = (from cctl in da.Query<Entities.ContractChangeTypeLocalization>()
													  where cctl.LocalizedEntity.Code == code
													  where cctl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
													  select cctl).FirstOrDefault();

				// Only an existing localization is changed here. The null case is handled below by
				// creating a new one.
				if (contractChangeTypeLocalization != null)
					contractChangeTypeLocalization.Description = description;

				// Persist entity to the database
				return contractChangeTypeLocalization == null ? da.Save(
					new Entities.ContractChangeTypeLocalization
					{
						Description = description,
						Language = language,
						LocalizedEntity = this.FindByCode(code)
					}) : da.Save(contractChangeTypeLocalization);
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
				// The lookup runs on a separate data access object from the delete. The
				// localizations of the change type are not removed here.
				var cct = this.FindByCode(code);

				// An unknown code is ignored, so repeated deletes do no harm.
				if (cct != null) da.Delete(cct);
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
				var contractChangeTypeLocalization =
					(from cctl in da.Query<Entities.ContractChangeTypeLocalization>()
					 where cctl.LocalizedEntity.Code == code
					 where cctl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
					 select cctl).FirstOrDefault();

				// Delete localization
				if (contractChangeTypeLocalization != null)
					da.Delete(contractChangeTypeLocalization);
			}
		}

		#endregion
	}
}
