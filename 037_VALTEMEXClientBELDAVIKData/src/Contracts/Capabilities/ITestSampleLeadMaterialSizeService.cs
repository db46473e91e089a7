/*
 * Contract for the sizes of test sample lead materials, where the material is given as a string. A
 * size is added, updated or deleted by the pair of material and size string. Lookups return one
 * size by identifier and material, the sizes of one material, or all sizes.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITestSampleLeadMaterialSizeService
    {
        ITestSampleLeadMaterialSize GetTestSampleLeadMaterialSize(Identifier<ITestSampleLeadMaterialSize> id, string testSampleLeadMaterial);
        IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizes();
        IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizesByCode(string testSampleLeadMaterial);
        long AddUpdateTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size);
        void DeleteTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size);
    }
}
