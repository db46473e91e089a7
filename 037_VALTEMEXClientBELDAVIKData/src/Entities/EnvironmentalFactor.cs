/*
 * Entity for an environmental factor that adds only a string Code to the members it inherits from
 * DataEntityBase.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class EnvironmentalFactor : DataEntityBase<IEnvironmentalFactor>, IEnvironmentalFactor
    {
        public virtual String Code { get; set; }
    }
}
