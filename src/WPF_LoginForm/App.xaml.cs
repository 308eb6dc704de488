using System.Windows;

namespace WPF_LoginForm
{
    public partial class App : Application
    {
    }
}
