/*
 * Holds four yes/no flags, one each for contact, company, group and opportunity, that
 * ConfigurationStore writes to and reads from JSON.
 */
namespace MideTro.IconChanger
{
    public partial class ConfigurationItem
    {
        #region Variables
        private bool _DontAskForLayoutChangeContact;
        private bool _DontAskForLayoutChangeCompany;
        private bool _DontAskForLayoutChangeGroup;
        private bool _DontAskForLayoutChangeOpportunity;

        #endregion

        #region Properties
        /// <summary>
        /// Json.NET writes these public properties by default, so their names are the JSON keys;
        /// renaming one makes older files load it as false.
        /// </summary>
        public bool DontAskForLayoutChangeContact { get => _DontAskForLayoutChangeContact; set => _DontAskForLayoutChangeContact = value; }
        public bool DontAskForLayoutChangeCompany { get => _DontAskForLayoutChangeCompany; set => _DontAskForLayoutChangeCompany = value; }
        public bool DontAskForLayoutChangeGroup { get => _DontAskForLayoutChangeGroup; set => _DontAskForLayoutChangeGroup = value; }
        public bool DontAskForLayoutChangeOpportunity { get => _DontAskForLayoutChangeOpportunity; set => _DontAskForLayoutChangeOpportunity = value; }

        #endregion

        #region Constructors
        /// <summary>
        /// Json.NET uses this parameterless constructor when loading, so any flag missing from the
        /// file stays false.
        /// </summary>
        public ConfigurationItem()
        {
        }
        #endregion
    }
}
