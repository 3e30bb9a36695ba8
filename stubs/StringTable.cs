// Stand-in for the runtime of the string-protection tool that hid DBHandler's own strings. The
// tool's data is not part of the code and is not recovered: Get(n) gives a placeholder made from
// n alone, so the names it stands for stay unknown (see README, known limits).
namespace OBFCMReporter
{
    internal static class ProtectionRuntime
    {
        public static void Initialize()
        {
        }
    }

    internal static class StringTable
    {
        public static string Get(int n)
        {
            return "str" + n;
        }
    }
}
