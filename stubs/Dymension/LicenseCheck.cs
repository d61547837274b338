// Stand-in for the maker's Dymension.LicenseCheck library (not served). The settings hide
// the FTP password; by the project's rule nothing decodes it, so the text comes back unchanged.
namespace Dymension.LicenseCheck
{
    public static class Utils
    {
        public static string DecryptString(string text, string key)
        {
            return text;
        }
    }
}
