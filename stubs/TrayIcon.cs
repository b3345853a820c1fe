// Stand-in for NullSoftware.ToolKit.TrayIcon from the NuGet package TrayIcon, which is not served here.
// MainWindow only declares a field of this type and calls none of its members.
namespace NullSoftware.ToolKit
{
    public class TrayIcon
    {
    }
}
