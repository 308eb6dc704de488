/*
 * Loads product rows into a grid, either from the SQL Server table named in the sync settings or
 * from the first worksheet of an Excel file, lets the user map five product fields to the loaded
 * columns through combos, and uploads the mapped rows through ApiRest. The mapping rows for the
 * products table are taken from SettingsApp when the window loads. They fill the combos each time
 * a source is loaded, and they are written back and saved before each upload. Both loaders replace
 * dataTable and then rebuild the combos, so a saved mapping only fits a source whose columns come
 * in the same order. The spinner storyboard must be built in the constructor, before the loader is
 * shown or hidden.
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
    /// Interaction logic for ImportProductos.xaml
    /// </summary>
    public partial class ImportProductos : Window
    {
        /// <summary>
        /// Rebuilt from scratch on each import, so it holds only the rows of the last upload
        /// attempt.
        /// </summary>
        public List<ProductAdd> exportar = new List<ProductAdd>();
        /// <summary>
        /// The mapping rows for the products table, read by position: index 0 maps SKU, 1 Name,
        /// 2 Barcode, 3 Sales Price and 4 Unit, matching fld1 to fld5.
        /// </summary>
        public List<syncAppTables> _Settings = new List<syncAppTables>();

        /// <summary>
        /// Null until a source is loaded, and an empty table after a failed load; CargarCombos
        /// treats both as having no columns.
        /// </summary>
        public DataTable dataTable;
        Storyboard spinnerAnimation;
        /// <summary>
        /// Built when the window is constructed, so SettingsApp.token must already hold the login's
        /// token; the token is kept in a readonly field, so a later change to SettingsApp.token
        /// does not reach this instance.
        /// </summary>
        ApiRest Apis = new ApiRest(SettingsApp.token);

        public ImportProductos()
        {
            // Must run first, because the spinner and the texts use controls it creates.
            InitializeComponent();
            // The storyboard must exist before Window_Loaded calls OcultarLoader, which stops it.
            ConfigurarAnimacionSpinner();
            this.LoadLang();
        }

        private void LoadLang()
        {
            // Each getLang id falls back to the English text beside it when the loaded texts lack
            // that id.
            this.Title = Aplicacion.getLang(9, "Products");

            this.btnConectar.Content = Aplicacion.getLang(23, "Connect to Database");
            this.btnLeerExcel.Content = Aplicacion.getLang(24, "Read Excel File");
            this.btnImportar.Content = Aplicacion.getLang(25, "Import");
            this.lblFields.Content = Aplicacion.getLang(12, "Fields to Import");
            this.lblfld1.Content = Aplicacion.getLang(34, "SKU");
            this.lblfld2.Content = Aplicacion.getLang(35, "Name");
            this.lblfld3.Content = Aplicacion.getLang(36, "Barcode");
            this.lblfld4.Content = Aplicacion.getLang(37, "Sales Price");
            this.lblfld5.Content = Aplicacion.getLang(38, "Unit");
        }

        private void MostrarLoader()
        {
            loaderOverlay.Visibility = Visibility.Visible;
            // A hit-testable overlay keeps clicks from reaching the buttons beneath it while the
            // upload runs.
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
            spinnerAnimation = new Storyboard();
            // Turns loaderSpinner's Angle through a full 0 to 360 degrees once per second,
            // repeating until OcultarLoader stops the storyboard.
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

        /// <summary>
        /// Fills every combo with "Skip" at index 0 and then the source columns in table order, and
        /// restores the saved ExcelId of each; a missing row falls back to "Skip".
        /// </summary>
        private void CargarCombos()
        {
            // Clearing first keeps the columns of an earlier source from piling up when the user
            // loads a second one.
            this.fld1.Items.Clear();
            this.fld2.Items.Clear();
            this.fld3.Items.Clear();
            this.fld4.Items.Clear();
            this.fld5.Items.Clear();

            // Because "Skip" sits at index 0, each column's combo index is its DataTable position
            // plus one, which is the value ExcelId stores.
            this.fld1.Items.Add("Skip");
            this.fld2.Items.Add("Skip");
            this.fld3.Items.Add("Skip");
            this.fld4.Items.Add("Skip");
            this.fld5.Items.Add("Skip");
            this.fld1.SelectedIndex = 0;
            this.fld2.SelectedIndex = 0;
            this.fld3.SelectedIndex = 0;
            this.fld4.SelectedIndex = 0;
            this.fld5.SelectedIndex = 0;

            // With no source, or after a failed load, only "Skip" remains, so the check in
            // btnImportar_Click on fld1 and fld2 refuses to import.
            if (this.dataTable == null || this.dataTable.Columns.Count == 0) return;

            foreach (DataColumn column in this.dataTable.Columns)
            {
                // column.ToString() gives the column name, and valorCampo later uses that name to
                // read each row.
                fld1.Items.Add(column.ToString());
                fld2.Items.Add(column.ToString());
                fld3.Items.Add(column.ToString());
                fld4.Items.Add(column.ToString());
                fld5.Items.Add(column.ToString());
            }
            // Example: columns Codigo, Nombre and Precio give the items Skip, Codigo, Nombre and
            // Precio, so a saved ExcelId of 2 selects Nombre and a null ExcelId gives 0, which is
            // Skip. With fewer than five mapping rows the list index throws, and the catch keeps
            // Skip.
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
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // tabla 2 selects the products rows; they keep their order from
            // SettingsApp._SyncTables, and CargarCombos and SaveCombos read them by position.
            _Settings = SettingsApp._SyncTables.Where(x => x.tabla == 2).ToList();

            CargarCombos();
            OcultarLoader();
        }

        /// <summary>
        /// Reads the whole products table named in the sync settings, quoted as ImportCustomer
        /// quotes the customers table.
        /// </summary>
        public static DataTable ObtenerDatos()
        {
            // Each null setting becomes an empty string before it reaches the builder, and the
            // connection signs in with the user ID and password from the settings.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = SettingsApp._SyncSettings.data.server ?? "",
                InitialCatalog = SettingsApp._SyncSettings.data.datadb ?? "",
                UserID = SettingsApp._SyncSettings.data.username ?? "",
                Password = SettingsApp._SyncSettings.data.password ?? ""
            };
            string connectionString = builder.ConnectionString;

            // Each dot-separated part is trimmed, stripped of its outer brackets and bracketed
            // again, with any inner "]" doubled; for example, " dbo . [Productos] " becomes
            // [dbo].[Productos].
            string tabla = string.Join(".", (SettingsApp._SyncSettings.data.productsTable ?? "")
                .Split('.')
                .Select(p => "[" + p.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
            string query = "SELECT * FROM " + tabla;
            DataTable dataTable = new DataTable();

            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    // Open and Fill run on the calling thread, which is the UI thread when
                    // btnConectar_Click calls this, so the window waits until the whole table is
                    // read.
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                        {
                            adapter.Fill(dataTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message keeps only the provider's text after the prefix, and
                // btnConectar_Click shows it.
                throw new Exception("Error al obtener datos de la base de datos: " + ex.Message);
            }

            return dataTable;
        }
        /// <summary>
        /// Writes each combo's index and its column name back into the settings row at the same
        /// position, then saves all rows through the API.
        /// </summary>
        private async Task<string> SaveCombos()
        {
            try
            {
                // ExcelId stores the combo index, so Skip is stored as 0 and a column as its
                // position plus one; SqlName holds the column name or "Skip".
                _Settings[0].ExcelId = this.fld1.SelectedIndex;
                _Settings[0].SqlName = this.fld1.SelectedItem.ToString();
            }
            catch (Exception)
            {
                // A missing row throws from the list index, and a cleared selection throws from
                // SelectedItem; the count check keeps the catch itself from throwing on a missing
                // row.
                if (_Settings.Count > 0) _Settings[0].ExcelId = 0;
            }
            try
            {
                _Settings[1].ExcelId = this.fld2.SelectedIndex;
                _Settings[1].SqlName = this.fld2.SelectedItem.ToString();
            }
            catch (Exception)
            {
                if (_Settings.Count > 1) _Settings[1].ExcelId = 0;
            }
            try
            {
                _Settings[2].ExcelId = this.fld3.SelectedIndex;
                _Settings[2].SqlName = this.fld3.SelectedItem.ToString();
            }
            catch (Exception)
            {
                if (_Settings.Count > 2) _Settings[2].ExcelId = 0;
            }
            try
            {
                _Settings[3].ExcelId = this.fld4.SelectedIndex;
                _Settings[3].SqlName = this.fld4.SelectedItem.ToString();
            }
            catch (Exception)
            {
                if (_Settings.Count > 3) _Settings[3].ExcelId = 0;
            }
            try
            {
                _Settings[4].ExcelId = this.fld5.SelectedIndex;
                _Settings[4].SqlName = this.fld5.SelectedItem.ToString();
            }
            catch (Exception)
            {
                if (_Settings.Count > 4) _Settings[4].ExcelId = 0;
            }

            // The whole products mapping list is sent at once, and the service's message is
            // returned, but btnImportar_Click does not show it.
            return await Apis.SaveSyncSettingsTable(_Settings);
        }

        private void btnConectar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dataTable = ObtenerDatos();
            }
            catch (Exception ex)
            {
                // An empty table clears the grid and leaves only "Skip" in the combos, so the
                // previous source cannot be imported after a failed connect.
                dataTable = new DataTable();
                MessageBox.Show(ex.Message);
            }
            // DefaultView binds the grid to the table's rows, so the grid and the combos show the
            // same source.
            this.gridProductos.ItemsSource = this.dataTable.DefaultView;
            this.CargarCombos();
        }
        /// <summary>
        /// The first used row of the first worksheet supplies the column names, read by column from
        /// the first to its last used cell, so a blank header cell keeps its place under DataTable's
        /// name ColumnN. Each later used row is read by column, from the first to the header's
        /// last, so a blank cell stays blank in its own column; cells beyond the header's columns
        /// are not read.
        /// </summary>
        private DataTable CargarExcelEnDataTable(string rutaArchivo)
        {
            DataTable dt = new DataTable();

            // The workbook is opened by its path and disposed after reading; a file that ClosedXML
            // cannot open throws into the catch of btnLeerExcel_Click.
            using (var workbook = new XLWorkbook(rutaArchivo))
            {
                var worksheet = workbook.Worksheet(1); // Primera hoja

                bool primeraFila = true;

                foreach (var row in worksheet.RowsUsed())
                {
                    if (primeraFila)
                    {
                        foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                        {
                            // Two header cells with the same text make Columns.Add throw
                            // DuplicateNameException, which the caller shows, leaving an empty
                            // table.
                            dt.Columns.Add(cell.Value.ToString());
                        }
                        primeraFila = false;
                    }
                    else
                    {
                        DataRow dataRow = dt.NewRow();
                        int colIndex = 0;
                        foreach (var cell in row.Cells(1, dt.Columns.Count))
                        {
                            // Every value is stored as text, so prices reach valorCampofloat as
                            // strings and are parsed there.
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
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Archivos Excel (*.xlsx)|*.xlsx|Todos los archivos (*.*)|*.*",
                Title = Aplicacion.getLang(60, "Seleccione un archivo Excel")
            };
            // ShowDialog returns a nullable bool, so a cancel leaves the current table and combos
            // unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    dataTable = CargarExcelEnDataTable(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    dataTable = new DataTable();
                    MessageBox.Show(ex.Message);
                }
                this.gridProductos.ItemsSource = this.dataTable.DefaultView;
                this.CargarCombos();
            }
        }

        /// <summary>
        /// SKU and Name must be mapped to a column, not "Skip". Otherwise nothing is saved or sent.
        /// </summary>
        private async void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            // Only SKU and Name are counted; Barcode, Sales Price and Unit may stay on "Skip".
            int validar = 0;
            if (fld1.SelectedIndex != 0) validar += 1;
            if (fld2.SelectedIndex != 0) validar += 1;
            if (validar != 2)
            {
                MessageBox.Show(Aplicacion.getLang(61, "Fields Required for Import"));
                return;
            }

            // A failed save, a price that is not a number or a failed upload stops the import and
            // shows its message; the loader is hidden either way.
            try
            {
                // The mapping is saved before the loader appears and before any row is read, so it
                // stays stored even if a later step fails.
                await SaveCombos();
                MostrarLoader();
                exportar = new List<ProductAdd>();
                // dataTable has columns here, because fld1 and fld2 can leave index 0 only after a
                // source with columns was loaded.
                foreach (DataRow row in dataTable.Rows)
                {
                    ProductAdd product = new ProductAdd
                    {
                        sku = valorCampo(row, fld1.SelectedItem.ToString()),
                        name = valorCampo(row, fld2.SelectedItem.ToString()),
                        barcode = valorCampo(row, fld3.SelectedItem.ToString()),
                        price = valorCampofloat(row, fld4.SelectedItem.ToString()),
                        um = valorCampo(row, fld5.SelectedItem.ToString()),
                    };
                    exportar.Add(product);
                }
                // The reply, with its stored row count, is not read; the absence of a message box
                // is the only sign of success.
                await Apis.SyncProducts(exportar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            this.OcultarLoader();
        }

        /// <summary>
        /// Returns an empty string for "Skip".
        /// </summary>
        private string valorCampo(DataRow row, string campo)
        {
            string dato = "";
            if (campo == "Skip")
                return dato;

            // A DBNull value gives an empty string, and a SQL value keeps its ToString form, such
            // as a date written in the current culture.
            dato = row[campo].ToString();
            return dato;
        }
        /// <summary>
        /// Returns 0 for "Skip" and for a blank or DBNull cell; text is parsed with the current
        /// culture.
        /// </summary>
        private double valorCampofloat(DataRow row, string campo)
        {
            double dato = 0;
            if (campo == "Skip" || string.IsNullOrWhiteSpace(row[campo].ToString()))
                return dato;
            // A numeric SQL value is converted directly; text that is not a number throws
            // FormatException, which stops the whole import before anything is uploaded.
            dato = Convert.ToDouble(row[campo]);
            return dato;
        }
    }
}
