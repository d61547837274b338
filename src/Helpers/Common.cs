using System.Configuration;
using System.Net;

namespace Manager.Core.Helpers
{
    public static class Common
    {
        /// <summary>
        /// True when the update server answers an HTTP request within the given time, whatever its status.
        /// </summary>
        public static bool CheckInternetConnection(int timeoutSeconds)
        {
            var request = WebRequest.Create(ConfigurationManager.AppSettings["UpdateURL"]);
            request.Timeout = timeoutSeconds * 1000;
            try
            {
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null) return false;
                ex.Response.Close();
                return true;
            }
        }
    }
}
