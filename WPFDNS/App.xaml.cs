using System.Windows;

namespace WPFDNS
{
    /// <summary>
    /// Interação lógica para App.xam
    /// </summary>
    public partial class App : Application
    {
    }
}
