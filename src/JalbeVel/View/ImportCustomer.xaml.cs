/*
 * Lets the user load customer rows into a grid from either a SQL Server table named in the sync
 * settings or the first sheet of an Excel file, map nine customer fields to the loaded columns
 * through combo boxes, and send the mapped rows to the API. Both loaders replace the shared
 * dataTable and then rebuild the combos from its columns, each combo offering Skip at index 0
 * followed by the columns in order. The mapping lives in _Settings, the sync rows with tabla 1
 * read on load, where position i belongs to combo fld(i+1): CargarCombos restores selections from
 * their ExcelId values and SaveCombos writes them back before each import. Import builds one
 * CustomerAdd per table row from the selected columns and uploads the list while a spinner overlay
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using ApisEntity;
using ClosedXML.Excel;
using JalbeVel.Clases;
using Microsoft.Win32;

namespace JalbeVel.View
{
    /// <summary>
    /// Interaction logic for ImportCustomer.xaml
    /// </summary>
    public partial class ImportCustomer : Window
    {
        /// <summary>
        /// Rebuilt on each import with one entry per data row; it holds the last list sent to the
        /// API.
        /// </summary>
        public List<CustomerAdd> exportar = new List<CustomerAdd>();
        /// <summary>
        /// Mapping rows for this window; positions 0 to 8 pair with fld1 to fld9, and only the
        /// rows' order decides which combo a row belongs to. It is filled in Window_Loaded, so it
        /// is empty until the window has loaded.
        /// </summary>
        public List<syncAppTables> _Settings = new List<syncAppTables>();

        /// <summary>
        /// Data currently shown in the grid and the source of the combos' column names; null until
        /// a first load, and an empty table after a failed one.
        /// </summary>
        public DataTable dataTable;
        public SqlConnection cnn = new SqlConnection();
        Storyboard spinnerAnimation;
        /// <summary>
        /// Built with the token held at construction and used for the customer upload, while
        /// SaveCombos makes its own client.
        /// </summary>
        ApiRest Apis = new ApiRest(SettingsApp.token);

        public ImportCustomer()
        {
            // ConfigurarAnimacionSpinner must follow InitializeComponent, since it targets
            // loaderSpinner, and must run before Window_Loaded, whose OcultarLoader stops the
            // storyboard.
            InitializeComponent();
            ConfigurarAnimacionSpinner();
            this.LoadLang();
        }

        private void LoadLang()
        {
            // Each text comes from getLang with a numeric key and an English text; label lblfldN
            // names the field mapped by combo fldN.
            this.Title = Aplicacion.getLang(8, "Customers");

            this.btnConectar.Content = Aplicacion.getLang(23, "Connect to Database");
            this.btnLeerExcel.Content = Aplicacion.getLang(24, "Read Excel File");
            this.btnImportar.Content = Aplicacion.getLang(25, "Import");
            this.lblFields.Content = Aplicacion.getLang(12, "Fields to Import");
            this.lblfld1.Content = Aplicacion.getLang(26, "Code");
            this.lblfld2.Content = Aplicacion.getLang(27, "Contact Name");
            this.lblfld3.Content = Aplicacion.getLang(28, "Business Name");
            this.lblfld4.Content = Aplicacion.getLang(29, "Email");
            this.lblfld5.Content = Aplicacion.getLang(30, "Phone");
            this.lblfld6.Content = Aplicacion.getLang(31, "Address");
            this.lblfld7.Content = Aplicacion.getLang(43, "Cell Phone");
            this.lblfld8.Content = Aplicacion.getLang(32, "Longitude");
            this.lblfld9.Content = Aplicacion.getLang(33, "Latitude");
        }

        private void MostrarLoader()
        {
            // Hit testing is switched on together with visibility so the overlay takes mouse input
            // while shown, and OcultarLoader switches both off again.
            loaderOverlay.Visibility = Visibility.Visible;
            loaderOverlay.IsHitTestVisible = true;
            spinnerAnimation.Begin();
        }
        private void OcultarLoader()
        {
            loaderOverlay.Visibility = Visibility.Collapsed;
            loaderOverlay.IsHitTestVisible = false;
            spinnerAnimation.Stop();
        }
        private void ConfigurarAnimacionSpinner()
        {
            // One turn from 0 to 360 degrees each second, repeating until Stop; the target is set
            // by object rather than by name, so loaderSpinner must expose an Angle property, as a
            // rotate transform does.
            spinnerAnimation = new Storyboard();
            var rotateAnim = new DoubleAnimation
            {
                From = 0,
                To = 360,
                Duration = TimeSpan.FromSeconds(1),
                RepeatBehavior = RepeatBehavior.Forever
            };
            Storyboard.SetTarget(rotateAnim, loaderSpinner);
            Storyboard.SetTargetProperty(rotateAnim, new PropertyPath("Angle"));
            spinnerAnimation.Children.Add(rotateAnim);
        }

        private void CargarCombos()
        {
            // Clearing first keeps a reload from stacking a second set of column names, and every
            // combo gets the same list in the same order so an index means the same column in all
            // nine.
            this.fld1.Items.Clear();
            this.fld2.Items.Clear();
            this.fld3.Items.Clear();
            this.fld4.Items.Clear();
            this.fld5.Items.Clear();
            this.fld6.Items.Clear();
            this.fld7.Items.Clear();
            this.fld8.Items.Clear();
            this.fld9.Items.Clear();


            // Skip sits at index 0, so a column's combo index is its DataTable ordinal plus one;
            // for columns Code, Name, Phone, choosing Name gives index 2.
            this.fld1.Items.Add("Skip");
            this.fld2.Items.Add("Skip");
            this.fld3.Items.Add("Skip");
            this.fld4.Items.Add("Skip");
            this.fld5.Items.Add("Skip");
            this.fld6.Items.Add("Skip");
            this.fld7.Items.Add("Skip");
            this.fld8.Items.Add("Skip");
            this.fld9.Items.Add("Skip");
            this.fld1.SelectedIndex = 0;
            this.fld2.SelectedIndex = 0;
            this.fld3.SelectedIndex = 0;
            this.fld4.SelectedIndex = 0;
            this.fld5.SelectedIndex = 0;
            this.fld6.SelectedIndex = 0;
            this.fld7.SelectedIndex = 0;
            this.fld8.SelectedIndex = 0;
            this.fld9.SelectedIndex = 0;


            // Without columns the combos offer only Skip and no saved selection is restored; this
            // is the path taken from Window_Loaded, which runs before any data is loaded.
            if (this.dataTable == null || this.dataTable.Columns.Count == 0) return;

            // column.ToString() gives the column's name here, which valorCampo later uses to read
            // each row.
            foreach (DataColumn column in this.dataTable.Columns)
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
            }
            // Saved selections are restored by index, not by name: ExcelId 2 selects the second
            // column of whatever table is loaded, even if SqlName holds another name. A missing
            // settings row throws from the list indexer and the catch falls back to Skip; a null
            // ExcelId also gives Skip through GetValueOrDefault.
            try
            {
                fld1.SelectedIndex = _Settings[0].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld1.SelectedIndex = 0;
            }
            try
            {
                fld2.SelectedIndex = _Settings[1].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld2.SelectedIndex = 0;
            }
            try
            {
                fld3.SelectedIndex = _Settings[2].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld3.SelectedIndex = 0;
            }
            try
            {
                fld4.SelectedIndex = _Settings[3].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld4.SelectedIndex = 0;
            }
            try
            {
                fld5.SelectedIndex = _Settings[4].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld5.SelectedIndex = 0;
            }
            try
            {
                fld6.SelectedIndex = _Settings[5].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld6.SelectedIndex = 0;
            }
            try
            {
                fld7.SelectedIndex = _Settings[6].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld7.SelectedIndex = 0;
            }
            try
            {
                fld8.SelectedIndex = _Settings[7].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld8.SelectedIndex = 0;
            }
            try
            {
                fld9.SelectedIndex = _Settings[8].ExcelId.GetValueOrDefault();
            }
            catch (Exception)
            {
                fld9.SelectedIndex = 0;
            }



        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows keep the order they have in SettingsApp._SyncTables, and that order decides
            // which row each combo reads and writes.
            _Settings = SettingsApp._SyncTables.Where(x => x.tabla == 1).ToList();


            // dataTable is still null at this point, so this call only resets the combos to Skip.
            CargarCombos();
            // Hides the overlay until an import shows it.
            OcultarLoader();
        }

        public static DataTable ObtenerDatos()
        {
            // Null settings become empty strings; only server, database, user name and password
            // are set, so SQL Server authentication with the stored credentials is used.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = SettingsApp._SyncSettings.data.server ?? "",
                InitialCatalog = SettingsApp._SyncSettings.data.datadb ?? "",
                UserID = SettingsApp._SyncSettings.data.username ?? "",
                Password = SettingsApp._SyncSettings.data.password ?? ""
            };
            string connectionString = builder.ConnectionString;

            // Each dot-separated part of the table name is trimmed, stripped of outer brackets,
            // has any inner ] doubled and is bracketed again, so dbo.Customers and
            // [dbo].[Customers] both become [dbo].[Customers]. An unset name becomes [] and makes
            // the query fail, which reaches the catch below.
            string tabla = string.Join(".", (SettingsApp._SyncSettings.data.customerTable ?? "")
                .Split('.')
                .Select(p => "[" + p.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
            string query = "SELECT * FROM " + tabla;
            DataTable dataTable = new DataTable();

            // The connection, command and adapter are disposed on both paths; any failure is
            // rethrown as a plain Exception whose message puts a fixed prefix before the original
            // message, which the caller shows.
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                        {
                            // Fill loads every row of the table into memory in one call, on the
                            // calling thread, which here is the UI thread.
                            adapter.Fill(dataTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error al obtener datos de la base de datos: " + ex.Message);
            }

            return dataTable;
        }
        /// <summary>
        /// Writes each combo's index and its column name back into the settings row at the same
        /// position, then saves all rows through the API. If nothing is selected, the catch stores
        /// 0; a combo with no settings row at its position is not stored.
        /// </summary>
        private async Task<string> SaveCombos()
        {

            try
            {
                _Settings[0].ExcelId = this.fld1.SelectedIndex;
                _Settings[0].SqlName = this.fld1.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 0) _Settings[0].ExcelId = 0;
            }
            try
            {
                _Settings[1].ExcelId = this.fld2.SelectedIndex;
                _Settings[1].SqlName = this.fld2.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 1) _Settings[1].ExcelId = 0;
            }
            try
            {
                _Settings[2].ExcelId = this.fld3.SelectedIndex;
                _Settings[2].SqlName = this.fld3.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 2) _Settings[2].ExcelId = 0;
            }
            try
            {
                _Settings[3].ExcelId = this.fld4.SelectedIndex;
                _Settings[3].SqlName = this.fld4.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 3) _Settings[3].ExcelId = 0;
            }
            try
            {
                _Settings[4].ExcelId = this.fld5.SelectedIndex;
                _Settings[4].SqlName = this.fld5.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 4) _Settings[4].ExcelId = 0;
            }
            try
            {
                _Settings[5].ExcelId = this.fld6.SelectedIndex;
                _Settings[5].SqlName = this.fld6.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 5) _Settings[5].ExcelId = 0;

            }
            try
            {
                _Settings[6].ExcelId = this.fld7.SelectedIndex;
                _Settings[6].SqlName = this.fld7.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 6) _Settings[6].ExcelId = 0;


            }
            try
            {
                _Settings[7].ExcelId = this.fld8.SelectedIndex;
                _Settings[7].SqlName = this.fld8.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 7) _Settings[7].ExcelId = 0;

            }
            try
            {
                _Settings[8].ExcelId = this.fld9.SelectedIndex;
                _Settings[8].SqlName = this.fld9.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                if (_Settings.Count > 8) _Settings[8].ExcelId = 0;
            }

            // A fresh client reads SettingsApp.token at save time, and the string result of the
            // save is returned to the caller.
            ApiRest Apis = new ApiRest(SettingsApp.token);
            // Every row of _Settings is sent, including any beyond the ninth, which the combos
            // never change.
            return await Apis.SaveSyncSettingsTable(_Settings);

        }
        /// <summary>
        /// On any failure the grid is bound to an empty table rather than left showing the previous
        /// data, and the failure's message is shown. The combos are rebuilt in both cases.
        /// </summary>
        private void btnConectar_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The query runs synchronously on the UI thread, so the window does not respond
                // until it finishes.
                dataTable = ObtenerDatos();
                this.gridCustomers.ItemsSource = this.dataTable.DefaultView;

            }
            catch (Exception ex)
            {
                dataTable = new DataTable();
                this.gridCustomers.ItemsSource = this.dataTable.DefaultView;
                MessageBox.Show(ex.Message);
            }
            // Runs after success and failure alike, so the combos list the columns of what the
            // grid now shows, or only Skip after a failure.
            this.CargarCombos();
        }
        /// <summary>
        /// The first used row of the first worksheet supplies the column names, read by column
        /// from the first to its last used cell, and every later used row becomes one data row of
        /// strings, read by column from the first to the header's last, so a blank cell stays in
        /// its own column (a blank header cell gets DataTable's name ColumnN). A repeated header
        /// name makes Columns.Add throw, which ends in the caller's catch with an empty grid and
        /// its message.
        /// </summary>
        private DataTable CargarExcelEnDataTable(string rutaArchivo)
        {
            DataTable dt = new DataTable();

            using (var workbook = new XLWorkbook(rutaArchivo))
            {
                // ClosedXML numbers worksheets from 1, so this is the first sheet of the workbook;
                // other sheets are ignored.
                var worksheet = workbook.Worksheet(1); // Primera hoja

                bool primeraFila = true;

                // Rows that ClosedXML counts as unused are not visited, so they add no record and
                // cannot serve as the header.
                foreach (var row in worksheet.RowsUsed())
                {
                    if (primeraFila)
                    {
                        // Crear columnas del DataTable
                        foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                        {
                            dt.Columns.Add(cell.Value.ToString());
                        }
                        primeraFila = false;
                    }
                    else
                    {
                        // Agregar filas
                        DataRow dataRow = dt.NewRow();
                        int colIndex = 0;
                        foreach (var cell in row.Cells(1, dt.Columns.Count))
                        {
                            // Every value is stored as text, so numbers and dates arrive as their
                            // string forms and latitude and longitude are parsed later by
                            // valorCampofloat.
                            dataRow[colIndex] = cell.Value.ToString();
                            colIndex++;
                        }
                        dt.Rows.Add(dataRow);
                    }
                }
            }

            return dt;
        }
        private void btnLeerExcel_Click(object sender, RoutedEventArgs e)
        {
            // Configurar el cuadro de diálogo para abrir el archivo
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Archivos Excel (*.xlsx)|*.xlsx|Todos los archivos (*.*)|*.*",
                Title = Aplicacion.getLang(60, "Seleccione un archivo Excel")
            };
            // Mostrar el cuadro de diálogo y verificar si el usuario seleccionó un archivo
            if (openFileDialog.ShowDialog() == true)
            {
                // Reached only when the dialog returns true; a cancel leaves the grid, data and
                // combos as they were.
                string rutaArchivo = openFileDialog.FileName;

                // Guardar en un DataTable o usarlo directamente

                try
                {

                    // The workbook is read on the UI thread; any failure, including a file
                    // ClosedXML cannot open, empties the grid and shows the message.
                    dataTable = CargarExcelEnDataTable(rutaArchivo);
                    this.gridCustomers.ItemsSource = this.dataTable.DefaultView;

                }
                catch (Exception ex)
                {
                    dataTable = new DataTable();
                    this.gridCustomers.ItemsSource = this.dataTable.DefaultView;
                    MessageBox.Show(ex.Message);
                }
                this.CargarCombos();
            }
        }

        private void Importar()
        {

        }
        private async void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            // Code, contact name, business name and cell phone (fld1, fld2, fld3, fld7) must each
            // map to a column, while the other five may stay on Skip. Passing this check also
            // means a table with columns is loaded, since the combos offer columns only then.
            int validar = 0;
            if (fld1.SelectedIndex != 0) validar += 1;
            if (fld2.SelectedIndex != 0) validar += 1;
            if (fld3.SelectedIndex != 0) validar += 1;
            if (fld7.SelectedIndex != 0) validar += 1;
            if (validar != 4)
            {
                MessageBox.Show(Aplicacion.getLang(61, "Fields Required for Import"));
                return;
            }

            // A failed save, a cell that is not a number or a failed upload stops the import and
            // shows its message; the loader is hidden either way.
            try
            {
                // The mapping is saved before the rows are read, so the loader appears only once
                // the save has finished.
                await SaveCombos();
                MostrarLoader();
                exportar = new List<CustomerAdd>();
                // Every row becomes a customer, including rows whose mapped cells are blank; with
                // no rows an empty list is still sent.
                foreach (DataRow row in dataTable.Rows)
                {
                    // Each combo's selected text is the column name, or Skip, that valorCampo and
                    // valorCampofloat look up in the row; unmapped text fields become empty
                    // strings and unmapped coordinates 0.
                    CustomerAdd customer = new CustomerAdd
                    {
                        address = valorCampo(row, fld6.SelectedItem.ToString()),
                        code = valorCampo(row, fld1.SelectedItem.ToString()),
                        contactname = valorCampo(row, fld2.SelectedItem.ToString()),
                        businessname = valorCampo(row, fld3.SelectedItem.ToString()),
                        email = valorCampo(row, fld4.SelectedItem.ToString()),
                        phone = valorCampo(row, fld5.SelectedItem.ToString()),
                        cellphone = valorCampo(row, fld7.SelectedItem.ToString()),
                        longitude = valorCampofloat(row, fld8.SelectedItem.ToString()),
                        latitude = valorCampofloat(row, fld9.SelectedItem.ToString()),

                    };
                    exportar.Add(customer);
                }
                // The whole list goes to the API in one call, through the field client built with
                // the token held when the window was created.
                await Apis.SyncCustomers(exportar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            this.OcultarLoader();


        }

        private string valorCampo(DataRow row, string campo)
        {
            string dato = "";
            // Skip is the marker added by CargarCombos, so a source column whose name is Skip is
            // read as unmapped.
            if (campo == "Skip")
                return dato;

            // The column is looked up by name, and a DBNull cell gives an empty string through
            // ToString.
            dato = row[campo].ToString();
            return dato;
        }
        /// <summary>
        /// Returns 0 for "Skip" and for a blank or DBNull cell. Text values are parsed with the
        /// current culture, so "12.5" and "12,5" are read according to the machine's regional
        /// settings. Text that is not a number throws.
        /// </summary>
        private double valorCampofloat(DataRow row, string campo)
        {
            double dato = 0;
            if (campo == "Skip" || string.IsNullOrWhiteSpace(row[campo].ToString()))
                return dato;
            // A numeric value from a SQL column is converted directly, while a string, which every
            // Excel value is here, is parsed.
            dato = Convert.ToDouble(row[campo]);
            return dato;
        }
    }
}
