using System;
using System.ComponentModel;
using System.Windows.Forms;
using Act.UI;

using MideTro.Plugin;
using MideTro.Lic;
using Act.Framework.Utility;


namespace MideTro.SchemaImport
{
    public class SchemaImporter : CPlugin
    {
        #region private variables
        private ActApplication m_actApplication = null;
        private ucSchemaImport m_ucSchemaImport = null;		
        #endregion


        #region public constructors
        public SchemaImporter()
            : base()
        {
            
        }
        #endregion

        #region public properties
        /// <summary>
        /// Sets or gets the application object
        /// </summary>
        public ActApplication ActApp
        {
            set
            {
                m_actApplication = value;
            }
            get
            {
                return m_actApplication;
            }
        }

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        /// <value></value>
        public String Name
        {
            get
            {
                return ResourceProvider.oq(912);
            }
        }

        /// <summary>
        /// Gets the description of the plugin.
        /// </summary>
        /// <value></value>
        public String Description
        {
            get
            {
                return ResourceProvider.oq(962);
            }
        }

        /// <summary>
        /// Gets the name of the author of the plugin.
        /// </summary>
        /// <value></value>
        public String Author
        {
            get
            {
                return ResourceProvider.oq(1072);
            }
        }

        /// <summary>
        /// Gets the version of the plugin.
        /// </summary>
        /// <value></value>
        public String Version
        {
            get
            {
                return ResourceProvider.oq(1100);
            }
        }

        /// <summary>
        /// Gets the minimum Act! version required for the plugin to function correctly
        /// </summary>
        public int MinimumActVersion
        {
            get
            {
                return 16;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gets the Configuration User Interface
        /// </summary>
        /// <value></value>
        public UserControl ConfigurationInterface
        {
            get
            {
                return new ucSchemaImport(ActApp);
            }
        }

        public void Dispose()
        {
            if (m_ucSchemaImport != null)
                m_ucSchemaImport.Dispose();
            m_ucSchemaImport = null;
        }

        /// <summary>
        /// This method is called when the Configuration User Interface is saved. 
        /// </summary>
        /// <returns></returns>
        public Boolean OnSave()
        {
            return true;
        }

        /// <summary>
        /// This method allows the plugin to perform any addition in configuration 
        /// to the Act! User Interface
        /// </summary>
        public void InitializeUI()
        {

        }
        #endregion

        public void OnActLogon()
        {

            if (QLicenseManager.GetInstance.IsLicenseActivated() == false)
                return;

            m_ucSchemaImport = new ucSchemaImport(ActApp);
        }

    }
}
