namespace Manager.Core.Models
{
    public class SoftwareDataModel
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
        public string Description { get; set; }
    }
}
