/*
 * Converts product file records between data and business entities by copying each field one for
 * one: identifier, SerialNumber, Content, Date, FileName, Generator, KeyType, KeyValue, Model,
 * Validation, Version, IsDownloaded and FilePath. No field is transformed or validated here.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ProductFileTranslation
    {
        public static IProductFile ToBusinessEntity(this Data.Contracts.Entities.IProductFile entity)
        {
            if (entity == null)
                return null;
            // Content and the key, validation and version fields pass through as they are, and
            // Date is copied with no time-zone handling in this code.
            return new ProductFile
            {
                EntityId = entity.EntityId.ToType<IProductFile>(),
                SerialNumber = entity.SerialNumber,
                Content = entity.Content,
                Date = entity.Date,
                FileName = entity.FileName,
                Generator = entity.Generator,
                KeyType = entity.KeyType,
                KeyValue = entity.KeyValue,
                Model = entity.Model,
                Validation = entity.Validation,
                Version = entity.Version,
                IsDownloaded = entity.IsDownloaded,
                FilePath = entity.FilePath,
            };
        }

        public static Data.Contracts.Entities.IProductFile ToDataEntity(this IProductFile entity)
        {
            if (entity == null)
                return null;
            // The concrete data type comes from Container.Current; its EntityId must already exist
            // because only its Id is set, and the remaining twelve fields follow in the same order
            // as the business-side initializer.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IProductFile>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.SerialNumber = entity.SerialNumber;
            retVal.Content = entity.Content;
            retVal.Date = entity.Date;
            retVal.FileName = entity.FileName;
            retVal.Generator = entity.Generator;
            retVal.KeyType = entity.KeyType;
            retVal.KeyValue = entity.KeyValue;
            retVal.Model = entity.Model;
            retVal.Validation = entity.Validation;
            retVal.Version = entity.Version;
            retVal.IsDownloaded = entity.IsDownloaded;
            retVal.FilePath = entity.FilePath;
            return retVal;
        }
    }
}
