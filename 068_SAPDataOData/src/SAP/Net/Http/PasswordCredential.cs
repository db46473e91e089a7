namespace SAP.Net.Http
{
    /// <summary>
    /// A user name and password the <see cref="HttpClient"/> sends (basic authentication).
    /// </summary>
    public class PasswordCredential
    {
        public PasswordCredential()
        {
        }

        public PasswordCredential(string userName, string password)
        {
            this.UserName = userName;
            this.Password = password;
        }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
