namespace MideTro.IconChanger
{
    /// <summary>
    /// The Icon Changer's settings: the image's path or web address, where it comes from and
    /// whether a local copy is kept.
    /// </summary>
    public partial class ConfigurationItem
    {
        public string ImagePath { get; set; }

        public bool IsLocal { get; set; }

        public bool IsURL { get; set; }

        public bool SaveLocalCopy { get; set; }
    }
}
