using Act.Framework.CustomEntities;

namespace MideTro.CustomTables
{
    /// <summary>
    /// A record of one of MideTro's own custom tables, such as the address labels (002) and the
    /// service tables (009).
    /// </summary>
    public class ActCustomEntity : CustomSubEntity
    {
    }
}
