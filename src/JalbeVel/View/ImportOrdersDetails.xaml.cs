/*
 * Lets the user load order-line data either from a whole SQL Server table or from the first sheet
 * of an Excel workbook, shows it in a grid, and maps its columns onto seventeen order fields
 * through combo boxes. Both loaders replace the shared dataTable and then call CargarCombos, which
 * rebuilds every combo as "Skip" followed by the table's column names and restores the saved
 * choices held in _Settings. On import, ten of the mappings must be set. The choices are then
 * written back to _Settings and sent with SaveSyncSettingsTable, every row becomes an
 * OrderDViewModelImport, and the list goes out through SyncOrderDetails while a spinner overlay is
 * shown.
 */
using ApisEntity;
using ClosedXML.Excel;
using JalbeVel.Clases;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

namespace JalbeVel.View
{
    /// <summary>
    /// Lógica de interacción para ImportOrdersDetails.xaml
    /// </summary>
    public partial class ImportOrdersDetails : Window
    {
        /// <summary>
        /// Current source data, replaced whole by each database or Excel load; its column names are
        /// the combo entries and the keys that valorCampo and valorCamposfloat look up during
        /// import.
        /// </summary>
        public DataTable dataTable;
        /// <summary>
        /// Lines built by the last import; it is recreated empty at the start of each import, so
        /// earlier runs never add to it.
        /// </summary>
        public List<OrderDViewModelImport> exportar = new List<OrderDViewModelImport>();
        /// <summary>
        /// Saved column mappings for this screen, matched by position: entry 0 goes with fld1 and
        /// entry 16 with fld17. ExcelId holds the combo index and SqlName the chosen header text or
        /// "Skip".
        /// </summary>
        public List<syncAppTables> _Settings = new List<syncAppTables>();
        public SqlConnection cnn = new SqlConnection();
        /// <summary>
        /// Built once in ConfigurarAnimacionSpinner; MostrarLoader and OcultarLoader start and stop
        /// it.
        /// </summary>
        private Storyboard spinnerAnimation;
        /// <summary>
        /// Client that sends the imported lines, built with the token held in SettingsApp when the
        /// window is created.
        /// </summary>
        private ApiRest Apis = new ApiRest(SettingsApp.token);

        public ImportOrdersDetails()
        {
            InitializeComponent();
            // The storyboard must exist before any call to MostrarLoader or OcultarLoader,
            // including the one in Window_Loaded.
            ConfigurarAnimacionSpinner();
            LoadLang();
        }

        /// <summary>
        /// Sets the window title, the buttons and the seventeen field labels from the language
        /// table; each call passes a numeric key and an English text.
        /// </summary>
        private void LoadLang()
        {
            Title = Aplicacion.getLang(11, "Orders");
            btnConectar.Content = Aplicacion.getLang(23, "Connect to Database");
            btnLeerExcel.Content = Aplicacion.getLang(24, "Read Excel File");
            btnImportar.Content = Aplicacion.getLang(25, "Import");
            lblFields.Content = Aplicacion.getLang(12, "Fields to Import");
            lblfld1.Content = Aplicacion.getLang(39, "Order No");
            lblfld2.Content = Aplicacion.getLang(40, "Date");
            lblfld3.Content = Aplicacion.getLang(41, "Customer Code");
            lblfld4.Content = Aplicacion.getLang(42, "Phone");
            lblfld5.Content = Aplicacion.getLang(43, "Cell");
            lblfld6.Content = Aplicacion.getLang(44, "Contact Name");
            lblfld7.Content = Aplicacion.getLang(45, "Business Name");
            lblfld8.Content = Aplicacion.getLang(46, "Address");
            lblfld9.Content = Aplicacion.getLang(47, "City");
            lblfld10.Content = Aplicacion.getLang(48, "State");
            lblfld11.Content = Aplicacion.getLang(49, "Country");
            lblfld12.Content = Aplicacion.getLang(50, "Zip Code");
            lblfld13.Content = Aplicacion.getLang(51, "Ordered Total");
            lblfld14.Content = Aplicacion.getLang(34, "SKU");
            lblfld15.Content = Aplicacion.getLang(35, "Name");
            lblfld16.Content = Aplicacion.getLang(62, "Quantity");
            lblfld17.Content = Aplicacion.getLang(37, "Sales Price");
        }

        private void MostrarLoader()
        {
            // With hit testing on, the overlay takes the mouse input over the area it covers while
            // the import runs.
            loaderOverlay.Visibility = Visibility.Visible;
            loaderOverlay.IsHitTestVisible = true; // Habilita la interacción con el border

            // Begin restarts the endless rotation from 0 degrees each time it is called.
            spinnerAnimation.Begin();
        }

        private void OcultarLoader()
        {
            // Hidden keeps the overlay's layout space; with hit testing off, clicks reach the
            // controls beneath again.
            loaderOverlay.Visibility = Visibility.Hidden;
            loaderOverlay.IsHitTestVisible = false; // Deshabilita la interacción con el border

            // Stop ends the animation and removes its effect, so the angle goes back to its base
            // value.
            spinnerAnimation.Stop();
        }

        private void ConfigurarAnimacionSpinner()
        {
            spinnerAnimation = new Storyboard();
            // One full turn from 0 to 360 degrees per second, repeated until Stop is called.
            var rotationAnimation = new DoubleAnimation
            {
                From = 0,
                To = 360,
                Duration = TimeSpan.FromSeconds(1),
                RepeatBehavior = RepeatBehavior.Forever
            };
            Storyboard.SetTarget(rotationAnimation, loaderSpinner);
            // The target property is given by name, so loaderSpinner must expose an Angle property
            // for Begin to animate it.
            Storyboard.SetTargetProperty(rotationAnimation, new PropertyPath("Angle"));
            spinnerAnimation.Children.Add(rotationAnimation);
        }

        /// <summary>
        /// Rebuilds the seventeen mapping combos from the current dataTable: index 0 is always
        /// "Skip", and column i of the table sits at index i + 1. For example, with columns
        /// OrderNo, Sku and Qty, Sku is at index 2. Saved ExcelId values are applied only when the
        /// table has columns.
        /// </summary>
        private void CargarCombos()
        {
            // Clearing first keeps the names from an earlier table out of the new lists.
            fld1.Items.Clear();
            fld2.Items.Clear();
            fld3.Items.Clear();
            fld4.Items.Clear();
            fld5.Items.Clear();
            fld6.Items.Clear();
            fld7.Items.Clear();
            fld8.Items.Clear();
            fld9.Items.Clear();
            fld10.Items.Clear();
            fld11.Items.Clear();
            fld12.Items.Clear();
            fld13.Items.Clear();
            fld14.Items.Clear();
            fld15.Items.Clear();
            fld16.Items.Clear();
            fld17.Items.Clear();
            fld1.Items.Add("Skip");
            fld2.Items.Add("Skip");
            fld3.Items.Add("Skip");
            fld4.Items.Add("Skip");
            fld5.Items.Add("Skip");
            fld6.Items.Add("Skip");
            fld7.Items.Add("Skip");
            fld8.Items.Add("Skip");
            fld9.Items.Add("Skip");
            fld10.Items.Add("Skip");
            fld11.Items.Add("Skip");
            fld12.Items.Add("Skip");
            fld13.Items.Add("Skip");
            fld14.Items.Add("Skip");
            fld15.Items.Add("Skip");
            fld16.Items.Add("Skip");
            fld17.Items.Add("Skip");
            // Every combo starts on Skip; with no table, or a table without columns, this is the
            // final state.
            fld1.SelectedIndex = 0;
            fld2.SelectedIndex = 0;
            fld3.SelectedIndex = 0;
            fld4.SelectedIndex = 0;
            fld5.SelectedIndex = 0;
            fld6.SelectedIndex = 0;
            fld7.SelectedIndex = 0;
            fld8.SelectedIndex = 0;
            fld9.SelectedIndex = 0;
            fld10.SelectedIndex = 0;
            fld11.SelectedIndex = 0;
            fld12.SelectedIndex = 0;
            fld13.SelectedIndex = 0;
            fld14.SelectedIndex = 0;
            fld15.SelectedIndex = 0;
            fld16.SelectedIndex = 0;
            fld17.SelectedIndex = 0;
            if (dataTable == null || dataTable.Columns.Count == 0)
            {
            }
            else
            {
                // A column's ToString gives its ColumnName, so the combos list the headers in
                // table order.
                foreach (var column in dataTable.Columns)
                {
                    fld1.Items.Add(column.ToString());
                    fld2.Items.Add(column.ToString());
                    fld3.Items.Add(column.ToString());
                    fld4.Items.Add(column.ToString());
                    fld5.Items.Add(column.ToString());
                    fld6.Items.Add(column.ToString());
                    fld7.Items.Add(column.ToString());
                    fld8.Items.Add(column.ToString());
                    fld9.Items.Add(column.ToString());
                    fld10.Items.Add(column.ToString());
                    fld11.Items.Add(column.ToString());
                    fld12.Items.Add(column.ToString());
                    fld13.Items.Add(column.ToString());
                    fld14.Items.Add(column.ToString());
                    fld15.Items.Add(column.ToString());
                    fld16.Items.Add(column.ToString());
                    fld17.Items.Add(column.ToString());
                }
                // ExcelId is a combo index saved by SaveCombos, so it points to the right column
                // only while the table has the same column order as when it was saved. If
                // _Settings has fewer than 17 entries, the indexer throws and the combo falls back
                // to Skip. A null ExcelId also gives Skip.
                try {
                    fld1.SelectedIndex = _Settings[0].ExcelId ?? 0;
                } catch (Exception) {
                    fld1.SelectedIndex = 0;
                }
                try {
                    fld2.SelectedIndex = _Settings[1].ExcelId ?? 0;
                } catch (Exception) {
                    fld2.SelectedIndex = 0;
                }
                try {
                    fld3.SelectedIndex = _Settings[2].ExcelId ?? 0;
                } catch (Exception) {
                    fld3.SelectedIndex = 0;
                }
                try {
                    fld4.SelectedIndex = _Settings[3].ExcelId ?? 0;
                } catch (Exception) {
                    fld4.SelectedIndex = 0;
                }
                try {
                    fld5.SelectedIndex = _Settings[4].ExcelId ?? 0;
                } catch (Exception) {
                    fld5.SelectedIndex = 0;
                }
                try {
                    fld6.SelectedIndex = _Settings[5].ExcelId ?? 0;
                } catch (Exception) {
                    fld6.SelectedIndex = 0;
                }
                try {
                    fld7.SelectedIndex = _Settings[6].ExcelId ?? 0;
                } catch (Exception) {
                    fld7.SelectedIndex = 0;
                }
                try {
                    fld8.SelectedIndex = _Settings[7].ExcelId ?? 0;
                } catch (Exception) {
                    fld8.SelectedIndex = 0;
                }
                try {
                    fld9.SelectedIndex = _Settings[8].ExcelId ?? 0;
                } catch (Exception) {
                    fld9.SelectedIndex = 0;
                }
                try {
                    fld10.SelectedIndex = _Settings[9].ExcelId ?? 0;
                } catch (Exception) {
                    fld10.SelectedIndex = 0;
                }
                try {
                    fld11.SelectedIndex = _Settings[10].ExcelId ?? 0;
                } catch (Exception) {
                    fld11.SelectedIndex = 0;
                }
                try {
                    fld12.SelectedIndex = _Settings[11].ExcelId ?? 0;
                } catch (Exception) {
                    fld12.SelectedIndex = 0;
                }
                try {
                    fld13.SelectedIndex = _Settings[12].ExcelId ?? 0;
                } catch (Exception) {
                    fld13.SelectedIndex = 0;
                }
                try {
                    fld14.SelectedIndex = _Settings[13].ExcelId ?? 0;
                } catch (Exception) {
                    fld14.SelectedIndex = 0;
                }
                try {
                    fld15.SelectedIndex = _Settings[14].ExcelId ?? 0;
                } catch (Exception) {
                    fld15.SelectedIndex = 0;
                }
                try {
                    fld16.SelectedIndex = _Settings[15].ExcelId ?? 0;
                } catch (Exception) {
                    fld16.SelectedIndex = 0;
                }
                try {
                    fld17.SelectedIndex = _Settings[16].ExcelId ?? 0;
                } catch (Exception) {
                    fld17.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs once the controls exist: it picks this screen's mappings (the sync tables whose
        /// tabla is 4) in their stored order, fills the combos with only Skip because no data is
        /// loaded yet, and hides the overlay.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ToList makes a new list, but its entries are the same objects held in
            // SettingsApp._SyncTables, so SaveCombos changes those objects too.
            _Settings = SettingsApp._SyncTables.Where(x => x.tabla == 4).ToList();
            CargarCombos();
            OcultarLoader();
        }

        /// <summary>
        /// Loads the configured database table into the grid. On any error the grid is given an
        /// empty table and the message is shown. The combos are rebuilt in both cases, so after a
        /// failure they offer only Skip.
        /// </summary>
        private void btnConectar_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // ObtenerDatos runs on the UI thread, so the window does not respond until the
                // query finishes.
                dataTable = ObtenerDatos();
                gridOrdersDetails.ItemsSource = dataTable.DefaultView;
            }
            catch (Exception Ex)
            {
                dataTable = new DataTable();
                gridOrdersDetails.ItemsSource = dataTable.DefaultView;
                MessageBox.Show(Ex.Message);
            }
            CargarCombos();
        }

        /// <summary>
        /// Obtener Datos de la tabla
        /// </summary>
        /// <returns></returns>
        public static DataTable ObtenerDatos()
        {
            // SQL Server authentication comes from the saved sync settings; a missing server,
            // database, user or password becomes an empty string.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = SettingsApp._SyncSettings.data.server ?? "",
                InitialCatalog = SettingsApp._SyncSettings.data.datadb ?? "",
                UserID = SettingsApp._SyncSettings.data.username ?? "",
                Password = SettingsApp._SyncSettings.data.password ?? ""
            };
            string connectionString = builder.ConnectionString;
            // The table name comes from settings and is bracket-quoted before it goes into the
            // query text, because a table name cannot be passed as a parameter.
            string query = "SELECT * FROM " + QuoteTableName(SettingsApp._SyncSettings.data.ordersDetailsTable);

            DataTable dataTable = new DataTable();

            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            // Fill creates the columns from the query result and adds all rows;
                            // the connection is closed when the using blocks end.
                            adapter.Fill(dataTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is carried on; the caller shows it in a message box.
                throw new Exception("Error al obtener datos de la base de datos: " + ex.Message);
            }

            return dataTable;
        }

        /// <summary>
        /// Delimita cada parte del nombre de la tabla como identificador
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            // Null or empty names are returned unchanged.
            if (string.IsNullOrEmpty(tableName))
            {
                return tableName;
            }
            // Each dot-separated part is trimmed, loses any brackets at its ends, has every
            // remaining ] doubled and is wrapped in brackets. For example, "dbo.[Orders]" becomes
            // "[dbo].[Orders]", and " dbo . [Order]Lines" becomes "[dbo].[Order]]Lines]".
            var parts = tableName.Split('.')
                .Select(p => "[" + p.Trim().TrimStart('[').TrimEnd(']').Replace("]", "]]") + "]");
            return string.Join(".", parts);
        }

        /// <summary>
        /// Lets the user pick a workbook and loads its first sheet. If loading fails, for example
        /// on a file that is not a valid workbook or on duplicate header names, the grid gets an
        /// empty table and the message is shown. Cancelling the dialog leaves the current data and
        /// combos as they were.
        /// </summary>
        private void btnLeerExcel_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Archivos Excel (*.xlsx)|*.xlsx|Todos los archivos (*.*)|*.*",
                Title = Aplicacion.getLang(60, "Seleccione un archivo Excel")
            };

            // ShowDialog returns a nullable bool; only true means a file was chosen.
            if (openFileDialog.ShowDialog() == true)
            {
                string filePath = openFileDialog.FileName;
                try
                {
                    dataTable = CargarExcelEnDataTable(filePath);
                    gridOrdersDetails.ItemsSource = dataTable.DefaultView;
                }
                catch (Exception Ex)
                {
                    dataTable = new DataTable();
                    gridOrdersDetails.ItemsSource = dataTable.DefaultView;
                    MessageBox.Show(Ex.Message);
                }
                CargarCombos();
            }
        }

        /// <summary>
        /// Copies each combo's index and selected text into the matching _Settings entry, then
        /// sends the whole list to SaveSyncSettingsTable and returns its string result. Each combo
        /// has its own try, so a failure on one does not stop the others.
        /// </summary>
        private async Task<string> SaveCombos()
        {
            try
            {
                // If _Settings has fewer entries than combos, the indexer throws and nothing is
                // stored for that combo; the Count check in the catch then avoids a second throw.
                // If the combo has no selection, SelectedIndex is -1 and SelectedItem is null, so
                // ToString throws and the catch sets ExcelId to 0, leaving SqlName as it was.
                _Settings[0].ExcelId = fld1.SelectedIndex;
                _Settings[0].SqlName = fld1.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 0) _Settings[0].ExcelId = 0;
            }
            try
            {
                _Settings[1].ExcelId = fld2.SelectedIndex;
                _Settings[1].SqlName = fld2.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 1) _Settings[1].ExcelId = 0;
            }
            try
            {
                _Settings[2].ExcelId = fld3.SelectedIndex;
                _Settings[2].SqlName = fld3.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 2) _Settings[2].ExcelId = 0;
            }
            try
            {
                _Settings[3].ExcelId = fld4.SelectedIndex;
                _Settings[3].SqlName = fld4.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 3) _Settings[3].ExcelId = 0;
            }
            try
            {
                _Settings[4].ExcelId = fld5.SelectedIndex;
                _Settings[4].SqlName = fld5.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 4) _Settings[4].ExcelId = 0;
            }
            try
            {
                _Settings[5].ExcelId = fld6.SelectedIndex;
                _Settings[5].SqlName = fld6.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 5) _Settings[5].ExcelId = 0;
            }
            try
            {
                _Settings[6].ExcelId = fld7.SelectedIndex;
                _Settings[6].SqlName = fld7.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 6) _Settings[6].ExcelId = 0;
            }
            try
            {
                _Settings[7].ExcelId = fld8.SelectedIndex;
                _Settings[7].SqlName = fld8.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 7) _Settings[7].ExcelId = 0;
            }
            try
            {
                _Settings[8].ExcelId = fld9.SelectedIndex;
                _Settings[8].SqlName = fld9.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 8) _Settings[8].ExcelId = 0;
            }
            try
            {
                _Settings[9].ExcelId = fld10.SelectedIndex;
                _Settings[9].SqlName = fld10.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 9) _Settings[9].ExcelId = 0;
            }
            try
            {
                _Settings[10].ExcelId = fld11.SelectedIndex;
                _Settings[10].SqlName = fld11.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 10) _Settings[10].ExcelId = 0;
            }
            try
            {
                _Settings[11].ExcelId = fld12.SelectedIndex;
                _Settings[11].SqlName = fld12.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 11) _Settings[11].ExcelId = 0;
            }
            try
            {
                _Settings[12].ExcelId = fld13.SelectedIndex;
                _Settings[12].SqlName = fld13.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 12) _Settings[12].ExcelId = 0;
            }
            try
            {
                _Settings[13].ExcelId = fld14.SelectedIndex;
                _Settings[13].SqlName = fld14.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 13) _Settings[13].ExcelId = 0;
            }
            try
            {
                _Settings[14].ExcelId = fld15.SelectedIndex;
                _Settings[14].SqlName = fld15.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 14) _Settings[14].ExcelId = 0;
            }
            try
            {
                _Settings[15].ExcelId = fld16.SelectedIndex;
                _Settings[15].SqlName = fld16.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 15) _Settings[15].ExcelId = 0;
            }
            try
            {
                _Settings[16].ExcelId = fld17.SelectedIndex;
                _Settings[16].SqlName = fld17.SelectedItem.ToString();
            }
            catch (Exception Ex)
            {
                if (_Settings.Count > 16) _Settings[16].ExcelId = 0;
            }

            ApiRest Apis = new ApiRest(SettingsApp.token);
            return await Apis.SaveSyncSettingsTable(_Settings);
        }

        /// <summary>
        /// Reads the first worksheet: the first used row gives the column names, and each later
        /// used row becomes a data row with every value stored as text.
        /// </summary>
        private DataTable CargarExcelEnDataTable(string rutaArchivo)
        {
            DataTable dataTable = new DataTable();

            using (var workbook = new XLWorkbook(rutaArchivo))
            {
                // Worksheet numbers start at 1.
                var worksheet = workbook.Worksheet(1); // Selecciona la primera hoja
                bool isFirstRow = true;

                // RowsUsed skips empty rows, so blank rows above the header or between data rows
                // are ignored.
                foreach (var row in worksheet.RowsUsed())
                {
                    if (isFirstRow)
                    {
                        // Agregar encabezados, por columna: uno vacío queda como ColumnN
                        foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                        {
                            // Header cells run from column 1 to the last used cell of the header
                            // row, so an empty cell in between still makes a column. Duplicate
                            // header text makes Columns.Add throw, which ends the load.
                            dataTable.Columns.Add(cell.Value.ToString());
                        }
                        isFirstRow = false;
                    }
                    else
                    {
                        // Agregar filas de datos
                        var dataRow = dataTable.NewRow();
                        int columnIndex = 0;
                        // Only as many cells as there are headers are read. Values to the right of
                        // the last header are dropped, and missing trailing cells give empty text;
                        // for example, with 3 headers, a row filled through column E stores only
                        // columns A, B and C.
                        foreach (var cell in row.Cells(1, dataTable.Columns.Count))
                        {
                            dataRow[columnIndex] = cell.Value.ToString();
                            columnIndex++;
                        }
                        dataTable.Rows.Add(dataRow);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Ten mappings are required: order number, date, customer code, phone, contact name,
        /// business name, address, SKU, name and quantity. After that check the mappings are saved,
        /// one line is built per row, and the list is sent. Any error is shown in a message box,
        /// and the overlay is hidden afterwards.
        /// </summary>
        private async void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            int validar = 0;
            if (fld1.SelectedIndex != 0) validar++;
            if (fld2.SelectedIndex != 0) validar++;
            if (fld3.SelectedIndex != 0) validar++;
            if (fld4.SelectedIndex != 0) validar++;
            if (fld6.SelectedIndex != 0) validar++;
            if (fld7.SelectedIndex != 0) validar++;
            if (fld8.SelectedIndex != 0) validar++;
            if (fld14.SelectedIndex != 0) validar++;
            if (fld15.SelectedIndex != 0) validar++;
            if (fld16.SelectedIndex != 0) validar++;
            // Each required combo that is not on Skip adds one, so any one of the ten left on Skip
            // stops the import here.
            if (validar != 10) {
                MessageBox.Show(Aplicacion.getLang(61, "Fields Required for Import"));
                return;
            }

            try
            {
                // The mappings are saved before the overlay appears and before any row is read; an
                // exception while saving goes to the catch below, and no line is built.
                await SaveCombos();
                MostrarLoader();
                exportar = new List<OrderDViewModelImport>();
                // Each field reads the column whose header text is selected in its combo; skipped
                // fields get "" or "0".
                foreach (DataRow row in dataTable.Rows)
                {
                    var orderLine = new OrderDViewModelImport
                    {
                        orderno = valorCampo(row, fld1.SelectedItem.ToString()),
                        fecha = valorCampo(row, fld2.SelectedItem.ToString()),
                        customercode = valorCampo(row, fld3.SelectedItem.ToString()),
                        phone = valorCampo(row, fld4.SelectedItem.ToString()),
                        cell = valorCampo(row, fld5.SelectedItem.ToString()),
                        contactname = valorCampo(row, fld6.SelectedItem.ToString()),
                        bussinesname = valorCampo(row, fld7.SelectedItem.ToString()),
                        address = valorCampo(row, fld8.SelectedItem.ToString()),
                        city = valorCampo(row, fld9.SelectedItem.ToString()),
                        state = valorCampo(row, fld10.SelectedItem.ToString()),
                        country = valorCampo(row, fld11.SelectedItem.ToString()),
                        zipcode = valorCampo(row, fld12.SelectedItem.ToString()),
                        orderedtotal = valorCamposfloat(row, fld13.SelectedItem.ToString()),
                        sku = valorCampo(row, fld14.SelectedItem.ToString()),
                        nombre = valorCampo(row, fld15.SelectedItem.ToString()),
                        qty = valorCamposfloat(row, fld16.SelectedItem.ToString()),
                        price = valorCamposfloat(row, fld17.SelectedItem.ToString()),
                    };
                    exportar.Add( orderLine );
                }
                // The whole list goes out in one call after every row is built, so an exception on
                // any row means nothing is sent.
                await Apis.SyncOrderDetails(exportar);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            // Runs after both success and a caught error, so the overlay is hidden in either case.
            OcultarLoader();
        }

        /// <summary>
        /// function para verificar si el campo es skip sino devuelve el valor
        /// </summary>
        /// <param name="row"></param>
        /// <param name="campo"></param>
        /// <returns></returns>
        private string valorCampo(DataRow row, string campo)
        {
            // Returns "" for Skip; otherwise it returns the cell's text, and a DBNull cell also
            // gives "". A name that is not a column of the table makes the indexer throw
            // ArgumentException.
            string Result = "";
            if (campo == "Skip") {

            } else
            {
                Result = row[campo].ToString();
                    
            }
            return Result;
        }
          /// <summary>
          /// function para verificar si el campo es skip sino devuelve el valor
          /// </summary>
          /// <param name="row"></param>
          /// <param name="campo"></param>
          /// <returns></returns>
        private double valorCampofloat(DataRow row, string campo)
        {
            double Result = 0;
            if (campo == "Skip")
            {

            }
            else
            {
                Result = Convert.ToDouble(row[campo]);
            }
            return Result;
        }
          /// <summary>
          /// function para verificar si el campo es skip sino devuelve el valor
          /// </summary>
          /// <param name="row"></param>
          /// <param name="campo"></param>
          /// <returns></returns>
        private string valorCamposfloat(DataRow row, string campo)
        {
            // Used for the ordered total, the quantity and the price: it returns the cell's text
            // unchanged, or "0" for a skipped field, so no number parsing happens here.
            string Result = "0";
            if (campo == "Skip")
            {

            }
            else
            {
                Result = row[campo].ToString();
            }
            return Result;
        }
    }
}
