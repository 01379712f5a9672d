// Stand-in for the maker's shared drive library (BelneLia.AspenONEShare): the drive's address
// from the configuration; no drive is configured here.
namespace BelneLia.AspenONEShare
{
    public static partial class Utilities
    {
        /// <summary>The configured address of the user's drive; none here.</summary>
        public static string GetConfigDriveURL()
        {
            return null;
        }

        /// <summary>Opens the user's drive at the address in the browser.</summary>
        public static void OpenMyDrive(string driveUrl)
        {
            System.Diagnostics.Process.Start(driveUrl);
        }
    }
}
