using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ApiResponse;
using ApisEntity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalbeVel.Clases
{
    /// <summary>
    /// Client of the company's service. All instances share one HttpClient, whose address is the
    /// ApiUrl setting of App.config; each request carries the instance's token as a Bearer header.
    /// A reply other than 2xx throws HttpRequestException.
    /// </summary>
    public class ApiRest
    {
        private static readonly HttpClient cliente = new HttpClient
        {
            BaseAddress = new Uri(ConfigurationManager.AppSettings["ApiUrl"])
        };
        private readonly string token;

        public ApiRest(string token)
        {
            this.token = token;
        }

        /// <summary>
        /// status 1 means the user was accepted, and data is then the loginDriver; otherwise
        /// messaje tells why it was refused.
        /// </summary>
        public async Task<ApiData> Login(string email, string password)
        {
            ApiData respuesta = await Enviar<ApiData>(HttpMethod.Post, "api/login", new { email, password });
            if (respuesta.status == 1)
                respuesta.data = ((JToken)respuesta.data).ToObject<loginDriver>();
            return respuesta;
        }

        public async Task<List<LangSyncApp>> GetLangs()
        {
            ApiData respuesta = await Enviar<ApiData>(HttpMethod.Get, "api/langs", null);
            return ((JToken)respuesta.data).ToObject<List<LangSyncApp>>();
        }

        public Task<ApiSyncSettings> GetSyncSettings()
        {
            return Enviar<ApiSyncSettings>(HttpMethod.Get, "api/syncsettings", null);
        }

        public Task<ApiSyncTables> GetSyncTables()
        {
            return Enviar<ApiSyncTables>(HttpMethod.Get, "api/synctables", null);
        }

        public async Task<string> SaveSyncSettingsTable(List<syncAppTables> tablas)
        {
            return (await Enviar<ApiData>(HttpMethod.Post, "api/synctables", tablas)).messaje;
        }

        public async Task<string> SaveSyncSetting(syncSettingApp setting)
        {
            return (await Enviar<ApiData>(HttpMethod.Post, "api/syncsettings", setting)).messaje;
        }

        /// <summary>
        /// Each Sync call's reply holds in data the number of rows the service stored.
        /// </summary>
        public Task<ApiData> SyncCustomers(List<CustomerAdd> lista)
        {
            return Enviar<ApiData>(HttpMethod.Post, "api/sync/customers", lista);
        }

        public Task<ApiData> SyncProducts(List<ProductAdd> lista)
        {
            return Enviar<ApiData>(HttpMethod.Post, "api/sync/products", lista);
        }

        public Task<ApiData> SyncOrderSimple(List<OrderCViewModelImport> lista)
        {
            return Enviar<ApiData>(HttpMethod.Post, "api/sync/orders", lista);
        }

        public Task<ApiData> SyncOrderDetails(List<OrderDViewModelImport> lista)
        {
            return Enviar<ApiData>(HttpMethod.Post, "api/sync/orderdetails", lista);
        }

        private async Task<T> Enviar<T>(HttpMethod metodo, string ruta, object cuerpo)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(metodo, ruta))
            {
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                if (cuerpo != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(cuerpo), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = await cliente.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }
            }
        }
    }
}
