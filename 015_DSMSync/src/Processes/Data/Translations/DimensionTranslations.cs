/*
 * Converts a server Dimension into the client DimensionContract and returns null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    static class DimensionTranslations
    {
        public static DimensionContract FromServiceEntity(this Dimension entity) {
            if (entity == null)
            {
                return null;
            }

            // The target property is spelled Heigth, and it receives Height.
            return new DimensionContract()
            {
                Heigth = entity.Height,
                Length = entity.Length,
                Width = entity.Width
            };
        }
    }
}
