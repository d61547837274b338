using System.Threading.Tasks;
using System.Windows.Input;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using Manager.Core.Models;
using Prism.Commands;
using Squirrel;

namespace Manager.Core.ViewModels
{
    public class SoftwareViewModel : BaseViewModel
    {
        private EStatus _status;
        private bool _toolIsExpanded;

        public SoftwareViewModel(SoftwareDataModel software)
        {
            Name = software.Name;
            Description = software.Description;
            Icon = software.Icon;
            Url = software.Url;
            InstallCommand = new DelegateCommand(() => Task.Run(InstallOrUpdate));
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Icon { get; private set; }

        public string Url { get; private set; }

        public ICommand InstallCommand { get; private set; }

        public EStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public bool ToolIsExpanded
        {
            get { return _toolIsExpanded; }
            set
            {
                _toolIsExpanded = value;
                OnPropertyChanged("ToolIsExpanded");
            }
        }

        public void ResolveIsInstalled()
        {
            using (var updateManager = new UpdateManager(ManagerViewModel.UpdateUrl + Name, Name, ManagerViewModel.DefaultDirectory))
            {
                if (updateManager.CurrentlyInstalledVersion() == null)
                    Status = EStatus.NotInstalled;
                else if (ManagerViewModel.Connected && updateManager.CheckForUpdate() != null)
                    Status = EStatus.UpdateAvailable;
                else
                    Status = EStatus.Installed;
            }
        }

        public async Task InstallOrUpdate()
        {
            Status = EStatus.Downloading;
            await AutoUpdaterUtils.AutoUpdate(Name, ManagerViewModel.DefaultDirectory, ManagerViewModel.UpdateUrl);
            ResolveIsInstalled();
        }
    }
}
