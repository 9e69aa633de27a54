using System.Windows;

namespace NHL_Stats_App_WPF
{
    /// <summary>
    /// Interaction logic for Test.xaml
    /// </summary>
    public partial class Test : Window
    {
    }
}
