using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for test-sample lead types, keyed by code and described per three-letter language
    /// code, mirroring the material contract.
    /// </summary>
    public interface ITestSampleLeadTypeProcess
    {
        /// <summary>
        /// Obtiene un tipo de plomo de muestra a partir de su id
        /// </summary>
        /// <param name="id">Id del TestSampleLeadType</param>
        /// <returns>TestSampleLeadType</returns>
        ITestSampleLeadType GetTestSampleLeadType(Identifier<ITestSampleLeadType> id, string threeLetterLanguageCode);

        /// <summary>
        /// Obtiene un tipo de plomo de muestra a partir de su código
        /// </summary>
        /// <param name="code">Código del  TestSampleLeadType</param>
        /// <returns>TestSampleLeadType</returns>
        ITestSampleLeadType GetTestSampleLeadTypeByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Obtiene una lista de tipo de plomo de muestra
        /// </summary>
        /// <returns>Lista de TestSampleLeadType</returns>
        IList<ITestSampleLeadType> GetAllTestSampleLeadTypes(string threeLetterLanguageCode);

        /// <summary>
        /// Agrega o actualiza un TestSampleLeadType
        /// </summary>
        /// <param name="code">Código del tipo de plomo de su muestra</param>
        /// <param name="description">Descripcion del tipo de plomo de su muestra</param>
        /// <returns>Id del tipo de plomo de muestra agregado o actualizado</returns>
        long AddUpdateTestSampleLeadType(string code, string description);
        /// <summary>
        /// Adds or updates the description of the lead type whose code is given in the last
        /// argument, for one language; returns a long id.
        /// </summary>
        long AddUpdateTestSampleLeadTypeLocalization(string threeLetterLanguageCode, string description,
            string testSampleLeadType);

        /// <summary>
        /// Borra el tipo de plomo de muestra del seleccionado
        /// </summary>
        /// <param name="code">code</param>
        void DeleteTestSampleLeadType(string code);

        /// <summary>
        /// Borra la localizacion del testsampleleadtype
        /// </summary>
        /// <param name="code">code</param>
        void DeleteTestSampleLeadTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
