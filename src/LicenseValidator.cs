namespace JallaLin
{
    using System.Configuration;
    using System.Net;

    /// <summary>
    /// How the licence server answers, from <see cref="LicenseValidator.CheckConnection"/>.
    /// </summary>
    enum StatusConnection
    {
        Accessible,
        NotConnected,
        SiteUnavailable
    }

    /// <summary>
    /// Holds the licensing library's licence, with its server address taken from the setting
    /// LicenseWebServiceUrl of the exe's configuration.
    /// </summary>
    class LicenseValidator
    {
        private readonly QlmLicenseLib.QlmLicense qlmLicense = new QlmLicenseLib.QlmLicense();

        public QlmLicenseLib.QlmLicense QlmLicense { get { return this.qlmLicense; } }

        public LicenseValidator()
        {
            string url = ConfigurationManager.AppSettings["LicenseWebServiceUrl"];
            if (!string.IsNullOrEmpty(url))
            {
                this.qlmLicense.DefaultWebServiceUrl = url;
            }
        }

        /// <summary>
        /// Tries the licence server: a StatusConnection value as int. NotConnected when nothing
        /// answers, SiteUnavailable when the server answers with an error.
        /// </summary>
        public int CheckConnection()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.qlmLicense.DefaultWebServiceUrl);
                request.Proxy = null;
                request.Timeout = 5000;
                using (request.GetResponse())
                {
                    return (int)StatusConnection.Accessible;
                }
            }
            catch (WebException e)
            {
                return (int)(e.Response != null ? StatusConnection.SiteUnavailable : StatusConnection.NotConnected);
            }
        }
    }
}
