using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for the sizes of test-sample lead materials; a size is addressed by the material
    /// code together with the size text.
    /// </summary>
    public interface ITestSampleLeadMaterialSizeProcess
    {
        /// <summary>
        /// Obtiene un registro de testSampleLeadMaterialSize
        /// </summary>
        /// <param name="id">id del testSampleLeadMaterialsize a buscar</param>
        /// <param name="testSampleLeadMaterial">testSampleLeadMaterial</param>
        /// <returns>TestSampleLeadMaterialSize encontrado</returns>
        ITestSampleLeadMaterialSize GetTestSampleLeadMaterialSize(Identifier<ITestSampleLeadMaterialSize> id, string testSampleLeadMaterial);

        /// <summary>
        /// Obtiene todos los TestSampleLeadMaterialSize
        /// </summary>
        /// <returns>Lista de TestSampleLeadMaterialSize</returns>
        IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizes();

        /// <summary>
        /// Obtiene todos los materiales de plomo de muestra por código
        /// </summary>
        /// <param name="testSampleLeadMaterial">Código del material</param>
        /// <returns></returns>
        IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizesByCode(string testSampleLeadMaterial);

        /// <summary>
        /// Agrega o actualiza un TestSampleLeadMaterialSize
        /// </summary>
        /// <param name="testSampleLeadMaterial">Código del material</param>
        /// <param name="size">tamaño del material</param>
        /// <returns></returns>
        long AddUpdateTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size);

        /// <summary>
        /// Elimina el objeto de TestSampleLeadMaterialSize en la base de datos
        /// </summary>
        /// <param name="testSampleLeadMaterial">Código del material</param>
        /// <param name="size">tamaño del material</param>
        void DeleteTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size);
    }
}
