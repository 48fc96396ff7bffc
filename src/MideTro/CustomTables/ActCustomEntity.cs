using Act.Framework.CustomEntities;

namespace MideTro.CustomTables
{
    /// <summary>
    /// A record of one of MideTro's own custom tables, such as AddressGlobal's address labels and
    /// the Service Matrix's service tables.
    /// </summary>
    public class ActCustomEntity : CustomSubEntity
    {
    }
}
