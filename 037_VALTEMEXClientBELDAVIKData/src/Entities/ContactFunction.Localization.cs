/*
 * Translated description of a contact function for one language, built on the generic localization
 * base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactFunctionLocalization : EntityLocalizationBase<IContactFunction> { }
}
