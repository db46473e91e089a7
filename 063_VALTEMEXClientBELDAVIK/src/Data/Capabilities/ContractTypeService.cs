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
	/// 		Implements the <see cref="IContractTypeService"/> interface, which enables access to
	/// 		features provided by the <see cref="ContractType"/> class.
	/// 	</para>
	/// 	<para>
	/// 		This class generates persisting entities.
	/// 	</para>
	/// </summary>
	internal class ContractTypeService : ReadOnlyEntityService<IContractType>, IContractTypeService
	{
		#region Construction

		/// <summary>
		/// 	Constructs the object.
		/// </summary>
		/// <param name="dac">
		///		database access component
		///	</param>
		public ContractTypeService(IDataAccessComponent dac) : base(dac) { }

		#endregion

		#region Methods

		/// <summary>
		/// Returns one entity which has the passed code
		/// </summary>
		/// <param name="code">
		///		Code of the entity that must be found
		///	</param>
		/// <returns>
		///		Interface exposing properties of ContractType
		/// </returns>
		public IContractType FindByCode(string code)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// Perform filtration of resulting collection
				return
					(from m in da.Query<ContractType>()
					 where m.Code == code
					 select m).FirstOrDefault();
			}
		}

		/// <summary>
		/// Returns all contract types localized 
		/// </summary>
		/// <param name="threeLetterLanguageCode">
		///		An ISO639-2 code which refers to a language
		///		in which all results must be localized
		/// </param>
		/// <returns>
		///		Interface exposing properties of localization containing a description
		/// </returns>
		public System.Collections.Generic.IEnumerable<IContractType> FindByLanguage(string threeLetterLanguageCode)
		{
			// Create data access object
			using (var da = this.Dac.Open())
			{
				// The list is materialized first so that each item can be given a description
				// while the same data access object stays open for the per-item localization
				// queries.
				var contractTypes = da.Query<Entities.ContractType>().ToList();

				foreach (var contractType in contractTypes)
				{
					// One localization query runs per contract type, so ten types cost ten extra
					// queries. The description is set on the loaded entity and is not saved here.
					contractType.Description = Utility.GetLocalizedDescription(
						from ctl in da.Query<Entities.ContractTypeLocalization>()
						where ctl.LocalizedEntity.Id == contractType.Id
						select ctl, threeLetterLanguageCode);
				}

				// The copy is returned before the data access object is disposed, so callers never
				// enumerate a query whose connection has already been closed.
				return contractTypes.ToList();
			}
		}

		/// <summary>
		/// Adds or updates ContractType record using a code as transfered from SAP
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
				// FindByCode opens its own data access object, so the entity it returns comes from
				// a different one than the object that saves it. An unknown code creates a new
				// record, and a known code saves the existing one unchanged.
				var ct = FindByCode(code) ?? new Entities.ContractType { Code = code };

				// Persist entity to the database
				return da.Save(ct);
			}
		}

		/// <summary>
		/// Adds or updates ContractType localization record using a code as transfered from SAP
		/// </summary>
		/// <param name="code">
		///		A code for the object
		///	</param>
		/// <param name="description">
		///		A localized description of the contract type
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
				// If no language has this code, language stays null, and a new localization is
				// saved with no language.
				var language = (from l in da.Query<Entities.Language>() where l.ThreeLetterLanguageCode == threeLetterLanguageCode select l).FirstOrDefault();

				// The match is made on the code and the language code, not on ids, so at most one
				// localization per code and language is expected. If there are duplicates, only
				// the first one is updated.
				var contractTypeLocalization = (from ctl in da.Query<Entities.ContractTypeLocalization>()
												where ctl.LocalizedEntity.Code == code
												where ctl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
												select ctl).FirstOrDefault();

				// A new localization is linked through FindByCode, which returns null when the
				// code was never synced. For that reason AddUpdateFromSync must run for the code
				// before its localizations are added.
				if (contractTypeLocalization == null)
				{
					// Persist entity to the database
					return da.Save(
						new Entities.ContractTypeLocalization
						{
							Description = description,
							Language = language,
							LocalizedEntity = this.FindByCode(code)
						});
				}

				// An existing localization keeps its language and parent, and only its description
				// is replaced.
				contractTypeLocalization.Description = description;

				// Persist entity to the database
				return da.Save(contractTypeLocalization);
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
				// The lookup runs on a separate data access object from the one that deletes. Its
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
				// A missing localization is ignored, and only the first match is removed.
				var contractTypeLocalization =
					(from ctl in da.Query<Entities.ContractTypeLocalization>()
					 where ctl.LocalizedEntity.Code == code
					 where ctl.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
					 select ctl).FirstOrDefault();

				// Delete localization
				if (contractTypeLocalization != null)
					da.Delete(contractTypeLocalization);
			}
		}

		#endregion
	}
}
