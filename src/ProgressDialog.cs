namespace Torlalor.LicenseConfigurationTool.UserInterface
{
    /// <summary>
    /// The progress dialog of UINotifications; the command line shows none.
    /// </summary>
    public class ProgressDialog
    {
    }
}
