/*
 * Groups lookup mappings for contact titles, test sample lead materials, sizes and types, shipping
 * methods and ship-to types. Most entities hold a code plus text, and each localization class maps
 * one description per language, with many-to-one keys to Language and to its parent. The contact
 * title, shipping and ship-to tables carry the EVNOVIK_ prefix; the test sample tables do not.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Holds a code, a text and the stored IsSuffix flag; no other mapping here references
    /// ContactTitle.
    /// </summary>
    public class ContacTitleMap : ClassMap<ContactTitle>
    {
        public ContacTitleMap()
        {
            Table("EVNOVIK_ContactTitle");
            Id(x => x.Id).Column("ContactTitleId");
            Map(x => x.ContactTitleCode);
            Map(x => x.ContactTitleText);
            Map(x => x.IsSuffix);
        }
    }
    /// <summary>
    /// Description of a test sample lead material in one language. TestSampleLeadMaterialID points
    /// back to the material, whose map has no collection of these rows.
    /// </summary>
    public class TestSampleLeadMaterialLocalizationMap : ClassMap<TestSampleLeadMaterialLocalization>
    {
        public TestSampleLeadMaterialLocalizationMap()
        {
            Table("TestSampleLeadMaterialLocalization");
            Id(x => x.Id).Column("TestSampleLeadMaterialLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.TestSampleLeadMaterial).Column("TestSampleLeadMaterialID");
        }
        
    }
    /// <summary>
    /// Each size row belongs to one material through TestSampleLeadMaterialID, so a material can
    /// have many sizes, though the material map lists none.
    /// </summary>
    public class TestSampleLeadMaterialSizeMap : ClassMap<TestSampleLeadMaterialSize>
    {
        public TestSampleLeadMaterialSizeMap()
        {
            Table("TestSampleLeadMaterialSize");
            Id(x => x.Id).Column("TestSampleLeadMaterialSizeID");
            Map(x => x.Size);

            References(x => x.TestSampleLeadMaterial).Column("TestSampleLeadMaterialID");
        }
    }
    /// <summary>
    /// Per-language description of a test sample lead type, linked by TestSampleLeadTypeID.
    /// </summary>
    public class TestSampleLeadTypeLocalizationMap : ClassMap<TestSampleLeadTypeLocalization>
    {
        public TestSampleLeadTypeLocalizationMap()
        {
            Table("TestSampleLeadTypeLocalization");

            Id(x => x.Id).Column("TestSampleLeadTypeLocalizationID");

            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);

            References(x => x.TestSampleLeadType).Column("TestSampleLeadTypeID");
        }
    }
    /// <summary>
    /// The material keeps a Description column of its own besides the per-language rows that
    /// reference it.
    /// </summary>
    public class TestSampleLeadMaterialMap : ClassMap<TestSampleLeadMaterial>
    {
        public TestSampleLeadMaterialMap()
        {
            Table("TestSampleLeadMaterial");

            Id(x => x.Id).Column("TestSampleLeadMaterialID");

            Map(x => x.Code);
            Map(x => x.Description);
        }
    }

    /// <summary>
    /// Has the same code-and-description shape as the material map, for the type lookup.
    /// </summary>
    public class TestSampleLeadTypeMap : ClassMap<TestSampleLeadType>
    {
        public TestSampleLeadTypeMap()
        {
            Table("TestSampleLeadType");

            Id(x => x.Id).Column("TestSampleLeadTypeID");

            Map(x => x.Code);
            Map(x => x.Description);
        }
    }
    /// <summary>
    /// The parent property is named LocalizedEntity, as in the ship-to and change-reason
    /// localizations, rather than after the parent.
    /// </summary>
    public class ShippingMethodLocalizationMap : ClassMap<ShippingMethodLocalization>
    {
        public ShippingMethodLocalizationMap()
        {
            Table(@"EVNOVIK_ShippingMethodLocalization");
            Id(x => x.Id).Column(@"ShippingMethodLocalizationId");
            References(x => x.LocalizedEntity).Column(@"ShippingMethodId");
            Map(x => x.Description);
            References(x => x.Language).Column(@"LanguageId");
        }
        
    }
    /// <summary>
    /// Shipping method lookup with only a code; its text comes from
    /// EVNOVIK_ShippingMethodLocalization.
    /// </summary>
    public class ShippingMethodMap : ClassMap<ShippingMethod>
    {
        public ShippingMethodMap()
        {
            Table(@"EVNOVIK_ShippingMethod");
            Id(x => x.Id).Column(@"ShippingMethodId");
            Map(x => x.Code);
        }
        
    }
     /// <summary>
     /// Follows the same LocalizedEntity, Description and Language pattern as the shipping method
     /// localization.
     /// </summary>
     public class ShipToTypeLocalizationMap : ClassMap<ShipToTypeLocalization>
    {
        public ShipToTypeLocalizationMap()
        {
            Table(@"EVNOVIK_ShipToTypeLocalization");
            Id(x => x.Id).Column(@"ShipToTypeLocalizationId");
            References(x => x.LocalizedEntity).Column(@"ShipToTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column(@"LanguageId");
        }
        
    }
    /// <summary>
    /// Ship-to type lookup that holds only its code.
    /// </summary>
    public class ShipToTypeMap : ClassMap<ShipToType>
    {
        public ShipToTypeMap()
        {
            Table(@"EVNOVIK_ShipToType");
            Id(x => x.Id).Column(@"ShipToTypeId");
            Map(x => x.Code);
        }
        
    }
}
