using System.Windows;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: one tab per screen.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
