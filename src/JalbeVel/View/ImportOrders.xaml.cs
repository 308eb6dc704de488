/*
 * Loads order rows from a SQL Server table named in the sync settings, or from the first sheet of
 * an .xlsx file. The user maps their columns to thirteen order fields with combo boxes, and the
 * import uploads one order per row. Both sources land in the shared dataTable, which feeds the
 * grid. CargarCombos rebuilds every combo from its columns after each load attempt, whether it
 * worked or not. The mapping lives in _Settings, the sync entries with tabla 3, matched to combos
 * by list position. Window_Loaded fills it before any combo is restored, and an import saves it
 * before building and sending the orders.
 */
#region Using Directives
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
#endregion

namespace JalbeVel.View
{
    public partial class ImportOrders : Window
    {
        #region Campos
        /// <summary>
        /// Rows from the last load, from the database or from Excel. It is null until the first
        /// load and an empty table after a failed one. Its column order fixes the index of every
        /// combo choice.
        /// </summary>
        public DataTable dataTable;
        private Storyboard spinnerAnimation;
        /// <summary>
        /// Orders built by the last import, replaced with a new list on each import.
        /// </summary>
        public List<OrderCViewModelImport> exportar = new List<OrderCViewModelImport>();
        /// <summary>
        /// Mapping entries for the order fields: entry n belongs to combo fld(n+1). ExcelId holds
        /// that combo's selected index (0 means Skip) and SqlName holds the selected text.
        /// </summary>
        public List<syncAppTables> _Settings = new List<syncAppTables>();
        public SqlConnection cnn = new SqlConnection();
        /// <summary>
        /// Built once with the token current when the window is created. SaveCombos builds its own
        /// client instead.
        /// </summary>
        private ApiRest Apis = new ApiRest(SettingsApp.token);
        #endregion

        #region Inicialización
        public ImportOrders()
        {
            InitializeComponent();
            // Must run before anything shows or hides the loader, since both start or stop
            // spinnerAnimation.
            ConfigurarAnimacionSpinner();
            LoadLang();
        }

        /// <summary>
        /// Carga los textos del idioma seleccionado
        /// </summary>
        private void LoadLang()
        {
            this.Title = Aplicacion.getLang(10, "Orders");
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
        }
        #endregion

        #region Loader
        private void MostrarLoader()
        {
            loaderOverlay.Visibility = Visibility.Visible;
            // With hit testing on, the overlay takes the mouse input over the window while work is
            // running.
            loaderOverlay.IsHitTestVisible = true;
            spinnerAnimation.Begin();
        }

        private void OcultarLoader()
        {
            loaderOverlay.Visibility = Visibility.Collapsed;
            loaderOverlay.IsHitTestVisible = false;
            // Stopping the storyboard drops the animated value, so the spinner's angle goes back
            // to its base value.
            spinnerAnimation.Stop();
        }

        private void ConfigurarAnimacionSpinner()
        {
            spinnerAnimation = new Storyboard();
            // One full turn each second, repeated until OcultarLoader stops it.
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 0,
                To = 360,
                Duration = TimeSpan.FromSeconds(1),
                RepeatBehavior = RepeatBehavior.Forever
            };
            Storyboard.SetTarget(animation, loaderSpinner);
            // The animation sets Angle on loaderSpinner itself, so loaderSpinner must expose an
            // Angle property that can be animated.
            Storyboard.SetTargetProperty(animation, new PropertyPath("Angle"));
            spinnerAnimation.Children.Add(animation);
        }
        #endregion

        #region Combos
        /// <summary>
        /// Builds the same list in all thirteen combos: index 0 is Skip and index k is column k-1
        /// of dataTable. For example, with columns OrderNo, Date and Client, OrderNo is index 1 and
        /// Client is index 3.
        /// </summary>
        private void CargarCombos()
        {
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

            // With no table or no columns, every combo offers only Skip, and btnImportar_Click
            // then refuses to import.
            if (dataTable == null || dataTable.Columns.Count == 0) return;

            foreach (var col in dataTable.Columns)
            {
                fld1.Items.Add(col.ToString());
                fld2.Items.Add(col.ToString());
                fld3.Items.Add(col.ToString());
                fld4.Items.Add(col.ToString());
                fld5.Items.Add(col.ToString());
                fld6.Items.Add(col.ToString());
                fld7.Items.Add(col.ToString());
                fld8.Items.Add(col.ToString());
                fld9.Items.Add(col.ToString());
                fld10.Items.Add(col.ToString());
                fld11.Items.Add(col.ToString());
                fld12.Items.Add(col.ToString());
                fld13.Items.Add(col.ToString());
            }

            // Restores the saved mapping by position, not by name. An ExcelId of 2 picks the
            // second column of whatever source is loaded now, and a null ExcelId gives 0 (Skip).
            // If _Settings has no entry at this index, the indexer throws and the combo falls back
            // to Skip.
            try { fld1.SelectedIndex = _Settings[0].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld1.SelectedIndex = 0; }
            try { fld2.SelectedIndex = _Settings[1].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld2.SelectedIndex = 0; }
            try { fld3.SelectedIndex = _Settings[2].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld3.SelectedIndex = 0; }
            try { fld4.SelectedIndex = _Settings[3].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld4.SelectedIndex = 0; }
            try { fld5.SelectedIndex = _Settings[4].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld5.SelectedIndex = 0; }
            try { fld6.SelectedIndex = _Settings[5].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld6.SelectedIndex = 0; }
            try { fld7.SelectedIndex = _Settings[6].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld7.SelectedIndex = 0; }
            try { fld8.SelectedIndex = _Settings[7].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld8.SelectedIndex = 0; }
            try { fld9.SelectedIndex = _Settings[8].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld9.SelectedIndex = 0; }
            try { fld10.SelectedIndex = _Settings[9].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld10.SelectedIndex = 0; }
            try { fld11.SelectedIndex = _Settings[10].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld11.SelectedIndex = 0; }
            try { fld12.SelectedIndex = _Settings[11].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld12.SelectedIndex = 0; }
            try { fld13.SelectedIndex = _Settings[12].ExcelId.GetValueOrDefault(); } catch (Exception ex) { fld13.SelectedIndex = 0; }
        }
        #endregion

        #region Ventana
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only sync entries with tabla 3 belong to this window, and their list order decides
            // which combo each entry restores and saves.
            _Settings = SettingsApp._SyncTables.Where(x => x.tabla == 3).ToList();
            // dataTable is still null here, so the combos offer only Skip until a source is
            // loaded.
            CargarCombos();
            OcultarLoader();
        }

        private void btnConectar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dataTable = ObtenerDatos();
                gridOrders.ItemsSource = dataTable.DefaultView;
            }
            catch (Exception ex)
            {
                dataTable = new DataTable();
                gridOrders.ItemsSource = dataTable.DefaultView;
                MessageBox.Show(ex.Message);
            }
            // Runs after success or failure, so the combos always match the columns now in the
            // grid.
            CargarCombos();
        }
        #endregion

        #region Datos
        /// <summary>
        /// Obtiene los datos de la base de datos
        /// </summary>
        public static DataTable ObtenerDatos()
        {
            // Each null setting becomes an empty string, so the builder gets no null values.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = SettingsApp._SyncSettings.data.server ?? "",
                InitialCatalog = SettingsApp._SyncSettings.data.datadb ?? "",
                UserID = SettingsApp._SyncSettings.data.username ?? "",
                Password = SettingsApp._SyncSettings.data.password ?? ""
            };
            string connectionString = builder.ConnectionString;
            // The whole table is read with SELECT *, so every one of its columns becomes a combo
            // choice.
            string query = "SELECT * FROM " + QuoteTableName(SettingsApp._SyncSettings.data.ordersTable);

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
                            adapter.Fill(dataTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the original message survives, behind a fixed prefix. The button handler
                // catches this, shows an empty grid and shows the message.
                throw new Exception("Error al obtener datos de la base de datos: " + ex.Message);
            }

            return dataTable;
        }

        /// <summary>
        /// Splits the name on dots, trims each part, strips its outer brackets and quotes it again.
        /// For example, " dbo . [Order Lines]" gives "[dbo].[Order Lines]". A null name is treated
        /// as empty and gives "[]".
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            SqlCommandBuilder commandBuilder = new SqlCommandBuilder();
            return string.Join(".", (tableName ?? "").Split('.')
                .Select(part => commandBuilder.QuoteIdentifier(part.Trim().TrimStart('[').TrimEnd(']'))));
        }
        #endregion

        #region Excel
        private void btnLeerExcel_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Archivos Excel (*.xlsx)|*.xlsx|Todos los archivos (*.*)|*.*",
                Title = Aplicacion.getLang(60, "Seleccione un archivo Excel")
            };

            // ShowDialog returns a nullable bool and only true goes on. A cancelled dialog leaves
            // the current data and combos untouched.
            if (openFileDialog.ShowDialog() == true)
            {
                string rutaArchivo = openFileDialog.FileName;

                try
                {
                    // If the file cannot be read, the catch leaves an empty table in the grid and
                    // shows why, and the combos are rebuilt from it.
                    dataTable = CargarExcelEnDataTable(rutaArchivo);
                    // Binding the table's default view shows the rows as they were read, every
                    // value as text.
                    gridOrders.ItemsSource = dataTable.DefaultView;
                }
                catch (Exception ex)
                {
                    dataTable = new DataTable();
                    gridOrders.ItemsSource = dataTable.DefaultView;
                    MessageBox.Show(ex.Message);
                }
                CargarCombos();
            }
        }

        /// <summary>
        /// The first used row of the first worksheet gives the column names, and each later used
        /// row becomes one DataRow.
        /// </summary>
        private DataTable CargarExcelEnDataTable(string rutaArchivo)
        {
            DataTable dataTable = new DataTable();

            using (var workbook = new XLWorkbook(rutaArchivo))
            {
                var worksheet = workbook.Worksheet(1);
                bool esPrimeraFila = true;

                // RowsUsed skips rows with no content. The header is therefore the first non-empty
                // row even if it is not row 1, and blank rows among the data are dropped.
                foreach (var row in worksheet.RowsUsed())
                {
                    if (esPrimeraFila)
                    {
                        foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                        {
                            // A header cell becomes a column name, read by column so a blank one
                            // keeps its place as ColumnN. Two header cells with the same text make
                            // DataTable reject the second one.
                            dataTable.Columns.Add(cell.Value.ToString());
                        }
                        esPrimeraFila = false;
                    }
                    else
                    {
                        var dataRow = dataTable.NewRow();
                        int i = 0;
                        // Cells are read by column, from the first to the header's last, so a
                        // blank cell stays blank in its own column.
                        foreach (var cell in row.Cells(1, dataTable.Columns.Count))
                        {
                            // Columns are added without a type, so they hold strings and each cell
                            // is stored as its text. A date, for example, keeps only its string
                            // form.
                            dataRow[i] = cell.Value.ToString();
                            i++;
                        }
                        dataTable.Rows.Add(dataRow);
                    }
                }
            }

            return dataTable;
        }

        private async void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            // Seven fields are required: fld1, fld2, fld3, fld4, fld6, fld7 and fld8. fld5 and
            // fld9 to fld13 may stay on Skip. If everything but fld3 is mapped, validar ends at 6
            // and the import stops.
            int validar = 0;
            if (fld1.SelectedIndex != 0) validar = validar + 1;
            if (fld2.SelectedIndex != 0) validar = validar + 1;
            if (fld3.SelectedIndex != 0) validar = validar + 1;
            if (fld4.SelectedIndex != 0) validar = validar + 1;
            if (fld6.SelectedIndex != 0) validar = validar + 1;
            if (fld7.SelectedIndex != 0) validar = validar + 1;
            if (fld8.SelectedIndex != 0) validar = validar + 1;
            if (validar != 7)
            {
                MessageBox.Show(Aplicacion.getLang(61, "Fields Required for Import"));
                return;
            }
            // A failed save or a failed upload stops the import and shows its message, and the
            // loader is hidden either way.
            try
            {
                // The mapping is saved before any order is built, so it stays saved even if the
                // upload later fails. If the save itself throws, the import stops here, before the
                // loader shows.
                await SaveCombos();
                MostrarLoader();
                exportar = new List<OrderCViewModelImport>();
                // Builds one order per row in table order. Every value is a string, and a skipped
                // field is empty.
                foreach (DataRow row in dataTable.Rows)
                {
                    OrderCViewModelImport order = new OrderCViewModelImport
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
                        orderedtotal = valorCampo(row, fld13.SelectedItem.ToString())
                    };
                    exportar.Add(order);
                }
                // All orders go in a single call after the loop, so nothing is sent if building
                // any row throws.
                await Apis.SyncOrderSimple(exportar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Sits after the try/catch, so the loader hides on success and on failure.
            OcultarLoader();
        }

        /// <summary>
        /// Skip gives an empty string. Otherwise the value is read by column name, and a database
        /// null turns into an empty string through ToString. A source column literally named Skip
        /// is treated as skipped.
        /// </summary>
        private string valorCampo(DataRow row, string campo)
        {
            string retorno = "";
            if (campo == "Skip") return retorno;
            retorno = row[campo].ToString();
            return retorno;
        }

        private double valorCampofloat(DataRow row, string campo)
        {
            double retorno = 0;
            if (campo == "Skip") return retorno;
            retorno = Convert.ToDouble(row[campo]);
            return retorno;
        }

        /// <summary>
        /// Writes each combo's index and selected text into the _Settings entry at the same
        /// position, then sends the whole list. A missing entry makes the indexer throw, and the
        /// Count check makes the catch do nothing. If SelectedItem is null, ExcelId has already
        /// been written, so the catch sets it back to 0 and leaves SqlName as it was.
        /// </summary>
        private async Task<string> SaveCombos()
        {
            try { _Settings[0].ExcelId = fld1.SelectedIndex; _Settings[0].SqlName = fld1.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 0) _Settings[0].ExcelId = 0; }
            try { _Settings[1].ExcelId = fld2.SelectedIndex; _Settings[1].SqlName = fld2.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 1) _Settings[1].ExcelId = 0; }
            try { _Settings[2].ExcelId = fld3.SelectedIndex; _Settings[2].SqlName = fld3.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 2) _Settings[2].ExcelId = 0; }
            try { _Settings[3].ExcelId = fld4.SelectedIndex; _Settings[3].SqlName = fld4.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 3) _Settings[3].ExcelId = 0; }
            try { _Settings[4].ExcelId = fld5.SelectedIndex; _Settings[4].SqlName = fld5.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 4) _Settings[4].ExcelId = 0; }
            try { _Settings[5].ExcelId = fld6.SelectedIndex; _Settings[5].SqlName = fld6.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 5) _Settings[5].ExcelId = 0; }
            try { _Settings[6].ExcelId = fld7.SelectedIndex; _Settings[6].SqlName = fld7.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 6) _Settings[6].ExcelId = 0; }
            try { _Settings[7].ExcelId = fld8.SelectedIndex; _Settings[7].SqlName = fld8.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 7) _Settings[7].ExcelId = 0; }
            try { _Settings[8].ExcelId = fld9.SelectedIndex; _Settings[8].SqlName = fld9.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 8) _Settings[8].ExcelId = 0; }
            try { _Settings[9].ExcelId = fld10.SelectedIndex; _Settings[9].SqlName = fld10.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 9) _Settings[9].ExcelId = 0; }
            try { _Settings[10].ExcelId = fld11.SelectedIndex; _Settings[10].SqlName = fld11.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 10) _Settings[10].ExcelId = 0; }
            try { _Settings[11].ExcelId = fld12.SelectedIndex; _Settings[11].SqlName = fld12.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 11) _Settings[11].ExcelId = 0; }
            try { _Settings[12].ExcelId = fld13.SelectedIndex; _Settings[12].SqlName = fld13.SelectedItem.ToString(); } catch (Exception ex) { if (_Settings.Count > 12) _Settings[12].ExcelId = 0; }
            // This local client shadows the field and reads SettingsApp.token at the time of the
            // call, not when the window was created.
            ApiRest Apis = new ApiRest(SettingsApp.token);
            // The API's string reply is returned, but btnImportar_Click only awaits it and doesn't
            // read it.
            return await Apis.SaveSyncSettingsTable(_Settings);
        }
        #endregion
    }
}
