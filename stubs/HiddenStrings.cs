// Stand-in for the hidden-string look-ups that MideTro's code calls: not the real tables. Each
// look-up returns its own call's text, so ResourceStrings.rm(1264) gives "rm(1264)". Nothing here
// decodes anything.

public static class ResourceProvider
{
    public static string pf(int id) => $"pf({id})";

    public static string oq(int id) => $"oq({id})";

    public static string GetString(int id) => $"GetString({id})";
}

public static class ResourceLookup
{
    public static string jq(int id) => $"jq({id})";
}

namespace d
{
    public static class ResourceStrings
    {
        public static string rm(int id) => $"rm({id})";
    }
}

namespace e
{
    public static class ResourceStrings
    {
        public static string ib(int id) => $"ib({id})";
    }

    public static class ResourceProvider
    {
        public static string pf(int id) => $"pf({id})";
    }

    public static class n
    {
        public static string adf(int id) => $"adf({id})";
    }
}

namespace Resources
{
    public static class ResourceStrings
    {
        public static string sj(int id) => $"sj({id})";
    }
}
