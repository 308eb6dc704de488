/*
 * Shows and edits the sync configuration held in the shared SettingsApp state, which is a
 * connection source with server credentials, four source table names and a list of sync table
 * rows. On load, settings fill the form and the rows are split into four grids by their tabla
 * value. Button_Click rebuilds the shared row list from the grids, copies every form field back
 * and sends both to the API. btnSave_Click only updates part of the in-memory settings and shows a
 * message.
 */
using ApisEntity;
using JalbeVel.Clases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JalbeVel.View
{
    /// <summary>
    /// Lógica de interacción para Configuracion.xaml
    /// </summary>
    public partial class Configuracion : Window
    {
        /// <summary>
        /// Each of the four lists is replaced in LoadGrillas and bound to its grid, so edits made
        /// in a grid land in these lists, which Button_Click later reads.
        /// </summary>
        public List<syncAppTables> grdCustomers = new List<syncAppTables>();
        public List<syncAppTables> grdProducts = new List<syncAppTables>();
        public List<syncAppTables> grdOrders = new List<syncAppTables>();
        public List<syncAppTables> grdOrderDetails = new List<syncAppTables>();
        /// <summary>
        /// The client is built with the token value read when the window is constructed.
        /// </summary>
        ApiRest Apis = new ApiRest(SettingsApp.token);

        public Configuracion()
        {
            InitializeComponent();
        }

        public void LoadSettings()
        {
            // A null source becomes 0, which selects the first entry.
            cmbSource.SelectedIndex = SettingsApp._SyncSettings.data.ConnectionSource.GetValueOrDefault();
            txtServer.Text = SettingsApp._SyncSettings.data.server;
            txtDatabase.Text = SettingsApp._SyncSettings.data.datadb;
            txtUsername.Text = SettingsApp._SyncSettings.data.username;
            txtPassword.Password = SettingsApp._SyncSettings.data.password;
            txtCustomerTable.Text = SettingsApp._SyncSettings.data.customerTable;

            txtProducts.Text = SettingsApp._SyncSettings.data.productsTable;
            txtOrders.Text = SettingsApp._SyncSettings.data.ordersTable;
            txtOrdersDetails.Text = SettingsApp._SyncSettings.data.ordersDetailsTable;

            // The grids are filled after the form fields.
            LoadGrillas();
        }

        /// <summary>
        /// Writes the connection source, the server credentials and the customer table name into
        /// the shared settings object. It makes no API call, and the product, order and
        /// order-detail table names and the grid rows are left unchanged.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SettingsApp._SyncSettings.data.ConnectionSource = cmbSource.SelectedIndex;
            SettingsApp._SyncSettings.data.server = txtServer.Text;
            SettingsApp._SyncSettings.data.datadb = txtDatabase.Text;
            SettingsApp._SyncSettings.data.username = txtUsername.Text;
            SettingsApp._SyncSettings.data.password = txtPassword.Password;
            SettingsApp._SyncSettings.data.customerTable = txtCustomerTable.Text;

            MessageBox.Show("Configuración guardada correctamente.", "Éxito", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Rows with tabla values 1 to 4 go to the customer, product, order and order-detail grids,
        /// in that order. ToList makes new lists that hold the same row objects as
        /// SettingsApp._SyncTables.
        /// </summary>
        private void LoadGrillas()
        {
            grdCustomers = SettingsApp._SyncTables.Where(x => x.tabla == 1).ToList();
            grdProducts = SettingsApp._SyncTables.Where(x => x.tabla == 2).ToList();
            grdOrders = SettingsApp._SyncTables.Where(x => x.tabla == 3).ToList();
            grdOrderDetails = SettingsApp._SyncTables.Where(x => x.tabla == 4).ToList();

            gridCustomers.ItemsSource = grdCustomers;
            gridProductos.ItemsSource = grdProducts;
            gridOrders.ItemsSource = grdOrders;
            gridOrdersDetails.ItemsSource = grdOrderDetails;
        }

        /// <summary>
        /// Index 0 hides the server, database, user and password boxes and their labels, and any
        /// other index shows them. Hidden boxes keep their text, and it is still saved.
        /// </summary>
        private void cmbSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbSource.SelectedIndex == 0)
            {
                txtServer.Visibility = System.Windows.Visibility.Collapsed;
                txtDatabase.Visibility = System.Windows.Visibility.Collapsed;
                txtUsername.Visibility = System.Windows.Visibility.Collapsed;
                txtPassword.Visibility = System.Windows.Visibility.Collapsed;

                lblData.Visibility = System.Windows.Visibility.Collapsed;
                lblServer.Visibility = System.Windows.Visibility.Collapsed;
                lblUser.Visibility = System.Windows.Visibility.Collapsed;
                lblPassword.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                txtServer.Visibility = System.Windows.Visibility.Visible;
                txtDatabase.Visibility = System.Windows.Visibility.Visible;
                txtUsername.Visibility = System.Windows.Visibility.Visible;
                txtPassword.Visibility = System.Windows.Visibility.Visible;

                lblData.Visibility = System.Windows.Visibility.Visible;
                lblServer.Visibility = System.Windows.Visibility.Visible;
                lblUser.Visibility = System.Windows.Visibility.Visible;
                lblPassword.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Loaded runs after InitializeComponent, so every control used by LoadSettings already
        /// exists.
        /// </summary>
        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSettings();
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {           
            // The grid lists hold their own references to the row objects, so clearing the shared
            // list loses none of them. Rows are added back grouped by category 1 to 4, and rows
            // with any other tabla value are not kept.
            SettingsApp._SyncTables.Clear();

            foreach (var item in grdCustomers) SettingsApp._SyncTables.Add(item);
            foreach (var item in grdProducts) SettingsApp._SyncTables.Add(item);
            foreach (var item in grdOrders) SettingsApp._SyncTables.Add(item);
            foreach (var item in grdOrderDetails) SettingsApp._SyncTables.Add(item);

            // Unlike btnSave_Click, this copies all nine form fields, including the product, order
            // and order-detail table names.
            SettingsApp._SyncSettings.data.ConnectionSource = cmbSource.SelectedIndex;
            SettingsApp._SyncSettings.data.server = txtServer.Text;
            SettingsApp._SyncSettings.data.datadb = txtDatabase.Text;
            SettingsApp._SyncSettings.data.username = txtUsername.Text;
            SettingsApp._SyncSettings.data.password = txtPassword.Password;
            SettingsApp._SyncSettings.data.customerTable = txtCustomerTable.Text;
            SettingsApp._SyncSettings.data.productsTable = txtProducts.Text;
            SettingsApp._SyncSettings.data.ordersTable = txtOrders.Text;
            SettingsApp._SyncSettings.data.ordersDetailsTable = txtOrdersDetails.Text;

            // Sends the tables first and the connection settings second. If a call fails, its
            // message is shown instead of the confirmation; the in-memory settings keep the
            // values above.
            try
            {
                await Apis.SaveSyncSettingsTable(SettingsApp._SyncTables);
                await Apis.SaveSyncSetting(SettingsApp._SyncSettings.data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // This is reached only when both API calls complete without throwing.
            MessageBox.Show("Setting Saved","Completed", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

    }
}
