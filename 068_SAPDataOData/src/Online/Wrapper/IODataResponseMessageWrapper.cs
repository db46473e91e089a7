namespace SAP.Data.OData.Online.Wrapper
{
    using System.Threading.Tasks;
    using Microsoft.Data.OData;

    /// <summary>
    /// A response message whose body can also be read as text, and read again afterwards.
    /// </summary>
    internal interface IODataResponseMessageWrapper : IODataResponseMessage
    {
        Task<string> GetResponseStringAsync();
    }
}
