namespace Manager.Core.Models
{
    public enum EStatus
    {
        NotInstalled,
        Installed,
        UpdateAvailable,
        Downloading
    }
}
