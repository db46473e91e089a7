/*
 * Holds a status code and a text hint describing an upload outcome. The manager creates it with
 * status 0 when the send itself failed or was canceled.
 */
namespace SAP.Supportability.Tracing
{
    internal class UploadResult : IUploadResult
    {
        public UploadResult(int statusCode, string hint)
        {
            this.responseStatusCode = statusCode;
            this.hint = hint;
        }

        public int ResponseStatusCode
        {
            get { return this.responseStatusCode; }
        }

        public string Hint
        {
            get { return hint; }
        }

        private int responseStatusCode;
        private string hint = "";
    }
}
