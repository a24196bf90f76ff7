/*
 * Holds one shared string constant, LOG_PREFIX.
 */
namespace Client
{
    public static class Constant
    {
        public const string LOG_PREFIX = "Thor Launcher: ";
    }
}
