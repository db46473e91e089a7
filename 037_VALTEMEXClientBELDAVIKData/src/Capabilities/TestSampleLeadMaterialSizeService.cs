/*
 * Reads test sample lead material sizes, either all of them, those for one material code, or one
 * by id within a material code. Adds and updates go through a stored procedure keyed on material
 * code and size. Deletes find the single size row for a material code and size. Each method opens
 * and disposes its own data access scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities{
    class TestSampleLeadMaterialSizeService : ITestSampleLeadMaterialSizeService{
        private readonly IDataAccessComponent _dac;

        public TestSampleLeadMaterialSizeService(IDataAccessComponent dac){
            _dac = dac ?? throw new ArgumentNullException("dac");
        }

        public ITestSampleLeadMaterialSize GetTestSampleLeadMaterialSize(Identifier<ITestSampleLeadMaterialSize> id, string testSampleLeadMaterial){
            if (id == null)
                throw new ArgumentNullException("id");

            using (var da = _dac.Open()){
                // Both the id and the material code must match, so an id that belongs to a
                // different material returns null.
                return da.Query<TestSampleLeadMaterialSize>().FirstOrDefault(x => x.Id == id.Id && x.TestSampleLeadMaterial.Code == testSampleLeadMaterial);
            }
        }

        public IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizes(){
            using (var dataAccess = _dac.Open()){
                return dataAccess.Query<TestSampleLeadMaterialSize>().Cast<ITestSampleLeadMaterialSize>().ToList();
            }
        }

        public IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizesByCode(string testSampleLeadMaterial){
            using (var dataAccess = _dac.Open()){
                // Rows are filtered through the navigation property, so the result holds every
                // size whose material's Code equals testSampleLeadMaterial.
                var query = dataAccess.Query<TestSampleLeadMaterialSize>()
                    .Where(x => x.TestSampleLeadMaterial.Code == testSampleLeadMaterial);

                if (query == null)
                    throw new ArgumentOutOfRangeException(nameof(testSampleLeadMaterial), testSampleLeadMaterial,
                                                          "No TestSampleLeadMaterialSizes found for Material Code equal " + testSampleLeadMaterial);

                return query.Cast<ITestSampleLeadMaterialSize>().ToList();
            }
        }

        public long AddUpdateTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size)
        {
            using (var dataAccess = _dac.Open())
            {
                // The procedure gets only the material code and size text and returns the long
                // scalar it produces.
                List<IParameter> parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("TestSampleLeadMaterialCode", testSampleLeadMaterial),
                    dataAccess.GetParameter("Size", size),
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateTestSampleLeadMaterialSizeDownload", parameters);
            }
        }

        public void DeleteTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size){
            using (var dataAccess = _dac.Open()){
                // SingleOrDefault returns null when no row matches, which leads to the
                // ArgumentOutOfRangeException below, and throws InvalidOperationException if more
                // than one row has this size and material code.
                var tsl = dataAccess.Query<TestSampleLeadMaterialSize>()
                                    .SingleOrDefault(x => x.Size == size && x.TestSampleLeadMaterial.Code == testSampleLeadMaterial);

                if (tsl == null)
                    throw new ArgumentOutOfRangeException(nameof(tsl), "No TestSampleLeadMaterialSize found for Size equal " + size + " and Material Code equal " + testSampleLeadMaterial);

                dataAccess.Delete(tsl);
            }
        }
    }
}
