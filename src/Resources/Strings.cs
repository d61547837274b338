using Dymbrary.Localization;
using Dymbrary.ViewModels;

namespace Manager.Core.Resources
{
    /// <summary>
    /// Binding source of the screens' texts: {Binding [Key], Source={StaticResource Strings}} follows the language.
    /// </summary>
    public class Strings : BaseViewModel
    {
        public Strings()
        {
            ResourceManagerService.LocaleChanged += (sender, args) => OnPropertyChanged("Item[]");
        }

        public string this[string key]
        {
            get { return LocalizableStrings.ResourceManager.GetString(key, LocalizableStrings.Culture); }
        }
    }
}
