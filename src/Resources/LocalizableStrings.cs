using System.Globalization;
using System.Resources;

namespace Manager.Core.Resources
{
    /// <summary>
    /// The texts of LocalizableStrings.resx (French) and LocalizableStrings.en.resx.
    /// </summary>
    public class LocalizableStrings
    {
        private static ResourceManager _resourceManager;

        public static CultureInfo Culture { get; set; }

        public static ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager ?? (_resourceManager =
                    new ResourceManager("Manager.Core.Resources.LocalizableStrings", typeof(LocalizableStrings).Assembly));
            }
        }
    }
}
