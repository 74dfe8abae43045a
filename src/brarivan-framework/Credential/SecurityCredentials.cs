namespace BrariVan.Core.Credential
{
    /// <summary>
    /// The credentials of the user that a component works for.
    /// </summary>
    public class SecurityCredentials
    {
        /// <summary>
        /// Creates the credentials.
        /// </summary>
        public SecurityCredentials(string userName)
        {
            UserName = userName;
        }

        /// <summary>
        /// The user name.
        /// </summary>
        public string UserName { get; }
    }
}
