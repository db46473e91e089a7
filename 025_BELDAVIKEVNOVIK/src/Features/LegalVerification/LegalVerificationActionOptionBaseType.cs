/*
 * Common base for the option view models, plus MapOptionType, which turns a reference option into
 * a date or text view model through the matching factory.
 */
using System;
using BELDAVIK.EVNOVIK.Core.MVVM;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    public abstract class LegalVerificationActionOptionBaseType : ValidatedViewModel
    {
        public abstract string DataType { get; }
        public abstract string Name { get; set; }
        public abstract bool Required { get; set; }
        public abstract string Description { get; set; }

        public static LegalVerificationActionOptionBaseType MapOptionType(ILegalVerificationActionOption option, object value = null)
        {
            ActionOptionTypeFactory actionOptionTypeFactory;

            // "DateTime" gives a date option; "String" and any other data type give a text option.
            // The option's Key becomes the view model's Name.
            switch (option.DataType)
            {
                case "DateTime":
                    actionOptionTypeFactory = new ActionOptionTypeDateFactory(option.Key, option.Required, option.Description, option.DefaultValueParameter, ObjectToDateTime(value, option.DefaultValueParameter));
                    break;
                case "String":
                default:
                    actionOptionTypeFactory = new ActionOptionTypeStringFactory(option.Key, option.Required, ObjectToString(value), option.Description);
                    break;
            }

            return actionOptionTypeFactory.GetActionOptionType();
        }

        private static DateTime ObjectToDateTime(object o, int? defaultValue)
        {
            DateTime dt;

            // Null becomes an empty string, which fails to parse, so null and unparsable values
            // both fall through to the default.
            if (DateTime.TryParse((o ?? string.Empty).ToString(), out dt))
            {
                return dt;
            }

            // Convert.ToInt32 turns a null default into 0, giving the current time; a default of 6
            // gives six months from now.
            return DateTime.Now.AddMonths(Convert.ToInt32(defaultValue));
        }

        private static string ObjectToString(object o)
        {
            return (string)o;
        }
    }
}
