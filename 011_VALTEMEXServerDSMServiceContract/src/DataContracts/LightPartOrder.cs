/*
 * A part order id, a completion flag and a status code; without contract attributes, the data
 * contract serializer sends every public read/write property.
 */
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    public class LightPartOrder
    {
        public string PartOrderId
        {
            get;
            set;
        }

        public bool IsCompleted
        {
            get;
            set;
        }

        public string StatusCode
        {
            get;
            set;
        }
    }
}
