/*
 * Tells whether a string equals one fixed literal exactly (ordinal, case-sensitive); null gives
 * false.
 */
namespace de.BrileTia.Core.Security
{
    public static class LSPassword
    {
        public static bool IsLSPassword(string str)
        {
            return(str == "PASSWORD_PLACEHOLDER");
        }
    }
}
