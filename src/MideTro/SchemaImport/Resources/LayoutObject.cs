namespace MideTro.SchemaImport.Resources
{
    /// <summary>
    /// A layout or label that a schema brings with it. SchemaObject only holds lists of them.
    /// </summary>
    public class LayoutObject
    {
    }
}
