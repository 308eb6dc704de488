using System;
using System.Windows;
using ApiResponse;
using JalbeVel;
using JalbeVel.Clases;

namespace WPF_LoginForm.View
{
    /// <summary>
    /// Lógica de interacción para LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Signs in, then loads the texts, settings and mappings that every window reads from
        /// SettingsApp before MainWindow opens. A refusal or a failed call stays on this window
        /// with its message.
        /// </summary>
        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtEmail.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                lblMensaje.Content = "Enter your email and password";
                return;
            }
            btnLogin.IsEnabled = false;
            try
            {
                ApiData respuesta = await new ApiRest("").Login(txtEmail.Text, txtPassword.Password);
                if (respuesta.status != 1)
                {
                    lblMensaje.Content = respuesta.messaje;
                    return;
                }
                SettingsApp._loginmodel = (loginDriver)respuesta.data;
                SettingsApp.token = SettingsApp._loginmodel.token;
                SettingsApp.LangId = SettingsApp._loginmodel.usuario.langId ?? 1;

                ApiRest Apis = new ApiRest(SettingsApp.token);
                SettingsApp._Langs = await Apis.GetLangs();
                SettingsApp._SyncSettings = await Apis.GetSyncSettings();
                SettingsApp._SyncTables = (await Apis.GetSyncTables()).data;

                MainWindow x = new MainWindow();
                x.Show();
                Close();
            }
            catch (Exception ex)
            {
                lblMensaje.Content = ex.Message;
            }
            finally
            {
                btnLogin.IsEnabled = true;
            }
        }
    }
}
