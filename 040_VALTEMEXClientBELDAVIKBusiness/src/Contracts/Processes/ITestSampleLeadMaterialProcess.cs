using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for test-sample lead materials keyed by code, with a description per three-letter
    /// language code kept as separate localization records.
    /// </summary>
    public interface ITestSampleLeadMaterialProcess
    {
        /// <summary>
        /// Obtiene un tipo de material de muestra a partir de su id
        /// </summary>
        /// <param name="id">Id del TestSampleLeadMaterial</param>
        /// <returns>TestSampleLeadMaterial</returns>
        ITestSampleLeadMaterial GetTestSampleLeadMaterial(Identifier<ITestSampleLeadMaterial> id, string threeLetterLanguageCode);

        /// <summary>
        /// Obtiene un tipo de material de muestra a partir de su código
        /// </summary>
        /// <param name="code">Código del  TestSampleLeadMaterial</param>
        /// <returns>TestSampleLeadMaterial</returns>
        ITestSampleLeadMaterial GetTestSampleLeadMaterialByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Obtiene una lista de tipo de material de muestra 
        /// </summary>
        /// <returns>Lista de TestSampleLeadMaterial</returns>
        IList<ITestSampleLeadMaterial> GetAllTestSampleLeadMaterials(string threeLetterLanguageCode);

        /// <summary>
        /// Agrega o actualiza un TestSampleLeadMaterial
        /// </summary>
        /// <param name="code">Código del tipo de material de su muestra</param>
        /// <param name="description">Descripcion del tipo de material de su muestra</param>
        /// <returns>Id del tipo de material de muestra agregado o actualizado</returns>
        long AddUpdateTestSampleLeadMaterial(string code, string description);
        /// <summary>
        /// Adds or updates the description of the material whose code is given in the last
        /// argument, for one language; returns a long id.
        /// </summary>
        long AddUpdateTestSampleLeadMaterialLocalization(string threeLetterLanguageCode, string description,
            string testSampleLeadMaterial);

        /// <summary>
        /// Borra el tipo de material de muestra del seleccionado
        /// </summary>
        /// <param name="code">code</param>
        void DeleteTestSampleLeadMaterial(string code);

        /// <summary>
        /// Borra la localizacion del testsampleleadmaterial
        /// </summary>
        /// <param name="code">code</param>
        void DeleteTestSampleLeadMaterialLocalization(string code, string threeLetterLanguageCode);
    }
}
