/*
 * Holds a specification for a device: an optional server id, certificate and source strings, an
 * XML data document and a deleted flag. Every setter hands its backing field by ref to the
 * inherited DataChangeCheck, so every write goes through the base class. Validate accepts every
 * instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class Specification : DataChangedEntityBase<ISpecification>, ISpecification
    {        

        #region IValidate Methods

        /// <summary>
        /// Validates the data in the entity.
        /// </summary>
        /// <returns>
        /// A validation result that is always valid.
        /// </returns>
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Attributes

        private IDevice _device;
        /// <summary>
        /// Nullable, so a specification that has no server id yet keeps null instead of 0.
        /// </summary>
        private Nullable<long> _serverId;
        private string _certificate;
        private string _source;
        /// <summary>
        /// Holds the XmlDocument reference, so the setter receives the object itself and not a text
        /// copy.
        /// </summary>
        private XmlDocument _data;
        private bool _isDeleted;
        #endregion

        #region Properties

        public IDevice Device
        {
            get
            {
                return _device;
            }
            set
            {
                // Passing the field by ref lets DataChangeCheck perform the assignment. Assigning
                // _device directly would skip the base class.
                DataChangeCheck(ref _device, value);
            }
        }

        public Nullable<long> ServerId
        {
            get
            {
                return _serverId;
            }
            set
            {
               DataChangeCheck(ref _serverId, value);
            }
        }

        public string Certificate
        {
            get
            {
                return _certificate;
            }
            set
            {
                DataChangeCheck(ref _certificate, value);
            }
        }

        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                DataChangeCheck(ref _source, value);
            }
        }

        public XmlDocument Data
        {
            get
            {
                return _data;
            }
            set
            {
                DataChangeCheck(ref _data, value);
            }
        }

        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                // IsDeleted goes through the same check as the other fields, so marking a
                // specification deleted is handled like any other field write.
                DataChangeCheck(ref _isDeleted, value);
            }
        }
        #endregion
    }
}
