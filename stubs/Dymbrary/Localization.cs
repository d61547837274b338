// Stand-in for the maker's Dymbrary library (not served): the languages and the
// service that switches the program's locale.
using System;
using System.Globalization;
using System.Threading;

namespace Dymbrary.Models
{
    public enum ELanguage
    {
        FR,
        EN
    }
}

namespace Dymbrary.Localization
{
    public static class ResourceManagerService
    {
        public static event EventHandler LocaleChanged;

        public static void ChangeLocale(string locale)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);
            var handler = LocaleChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }
    }
}
