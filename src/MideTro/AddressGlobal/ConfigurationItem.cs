/*
 * Settings object that Newtonsoft.Json serializes through its public properties.
 */
using Newtonsoft.Json;

namespace MideTro.AddressGlobal;
public class ConfigurationItem
{
    private bool updateLabelAutomatically;
    private bool useBusinessAddress;
    private bool useHomeAddress;
    private bool dontAskToSetLayout;

    public bool UpdateLabelAutomatically { get { return updateLabelAutomatically; } set { updateLabelAutomatically = value; } }
    public bool UseBusinessAddress { get { return useBusinessAddress; } set { useBusinessAddress = value; } }
    public bool UseHomeAddress { get { return useHomeAddress; } set { useHomeAddress = value; } }
    public bool DontAskToSetLayout { get { return dontAskToSetLayout; } set { dontAskToSetLayout = value; } }

    /// <summary>
    /// Label updating and the home address default to on, while the business address and the layout
    /// prompt flag start false.
    /// </summary>
    public ConfigurationItem()
    {
        // Json.NET runs this constructor before filling properties, so any property missing from
        // the file keeps these defaults.
        UpdateLabelAutomatically = true;
        UseHomeAddress = true;
    }
}
