namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// Whether this build is branded for a partner, which hides the maker's logo. This build is not.
    /// </summary>
    internal static class OemSettings
    {
        public static bool IsOemVersion
        {
            get { return false; }
        }
    }
}
