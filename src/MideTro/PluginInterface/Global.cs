namespace MideTro.PluginInterface
{
    public static class Global
    {
        /// <summary>
        /// A const is copied into each assembly that uses it at compile time, so changing it needs
        /// those assemblies rebuilt.
        /// </summary>
        public const string PluginVersion = "1.0.0.0";
    }
}
