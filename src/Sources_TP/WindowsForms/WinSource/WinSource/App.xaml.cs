using System.Windows;

namespace WinSource
{
    public partial class App : Application
    {
    }
}
