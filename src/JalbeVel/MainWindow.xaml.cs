/*
 * Main shell window: on construction it sets the menu label texts through Aplicacion.getLang,
 * passing a numeric key with English text. It then handles dragging, double-click maximize
 * toggling, logout and the menu buttons. Each menu button opens its window modally and centered,
 * so the main window waits until that window is closed.
 */
using System.Windows;
using System.Windows.Input;
using JalbeVel.Clases;
using JalbeVel.View;

namespace JalbeVel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Changed only by the double-click handler, so it follows that handler's last toggle
        /// rather than WindowState changes made elsewhere.
        /// </summary>
        private bool IsMaximized = false;

        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named text blocks it writes to are
            // created there.
            LoadLang();
        }

        private void LoadLang()
        {
            lblCustomers.Text = Aplicacion.getLang(54, "Customers");
            lblProductos.Text = Aplicacion.getLang(55, "Products");
            lblOrders.Text = Aplicacion.getLang(56, "Orders");
            lblOrdersDetails.Text = Aplicacion.getLang(57, "Order Details");
            lblSettings.Text = Aplicacion.getLang(58, "Settings");
            lblLogout.Text = Aplicacion.getLang(59, "Logout");
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, so other
            // buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (IsMaximized)
                {
                    WindowState = WindowState.Normal;
                    // Restoring sets a fixed 1080 by 720 size rather than the size the window had
                    // before maximizing.
                    Width = 1080;
                    Height = 720;
                    IsMaximized = false;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                    IsMaximized = true;
                }
            }
        }

        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the shared login model with a fresh loginDriver before shutting the
            // application down.
            SettingsApp._loginmodel = new loginDriver();
            Application.Current.Shutdown();
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            Configuracion x = new Configuracion();
            x.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            x.ShowDialog();
        }

        private void mnuCustomers_Click(object sender, RoutedEventArgs e)
        {
            ImportCustomer x = new ImportCustomer();
            x.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            x.ShowDialog();
        }

        private void mnuProductos_Click(object sender, RoutedEventArgs e)
        {
            ImportProductos x = new ImportProductos();
            x.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            x.ShowDialog();
        }

        private void mnuOrders_Click(object sender, RoutedEventArgs e)
        {
            ImportOrders x = new ImportOrders();
            x.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            x.ShowDialog();
        }

        private void mnuOrderDetails_Click(object sender, RoutedEventArgs e)
        {
            ImportOrdersDetails x = new ImportOrdersDetails();
            x.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            x.ShowDialog();
        }
    }
}
