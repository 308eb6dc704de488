/*
 * Integration tests that drive ApiRest against a running service at the ApiUrl address, so they
 * need that service and its seeded data. Entrar logs in with the seeded user and returns the
 * loginDriver whose token the other tests use. Saved mappings, settings and synced rows stay on
 * the service between tests, which is why all the tests share one collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApiResponse;
using JalbeVel.Clases;
using Newtonsoft.Json;
using Xunit;

namespace JalbeVel.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so a save in one test never
    /// interleaves with a read in another.
    /// </summary>
    [Collection("Servidor")]
    public class ApiRestTests
    {
        internal static async Task<loginDriver> Entrar()
        {
            // An empty token sends no Authorization header, and the login endpoint does not need
            // one.
            ApiData respuesta = await new ApiRest("").Login("admin@empresa.test", "clave123");
            Assert.Equal(1, respuesta.status);
            return (loginDriver)respuesta.data;
        }

        [Fact]
        public async Task Login_da_token_y_usuario_y_rechaza_una_clave_erronea()
        {
            loginDriver login = await Entrar();
            Assert.False(string.IsNullOrEmpty(login.token));
            // company_id 1 is the seeded user's company, and the token scopes every later read and
            // save to it.
            Assert.Equal(1, login.usuario.company_id);

            ApiData rechazo = await new ApiRest("").Login("admin@empresa.test", "otra");
            // A wrong password still gets a 2xx reply, with status 0, so Login returns instead of
            // throwing.
            Assert.Equal(0, rechazo.status);
            Assert.False(string.IsNullOrEmpty(rechazo.messaje));
        }

        [Fact]
        public async Task Sin_un_token_del_login_el_servicio_rechaza_la_llamada()
        {
            // A token that no login issued gets a 401, and EnsureSuccessStatusCode turns it into
            // an HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => new ApiRest("inventado").GetSyncTables());
        }

        [Fact]
        public async Task Mapeos_y_configuracion_guardados_vuelven_en_la_siguiente_lectura()
        {
            ApiRest Apis = new ApiRest((await Entrar()).token);
            var antes = (await Apis.GetSyncTables()).data;
            // These are the mapping row counts for tablas 1 to 4, and they sum to 44.
            Assert.Equal(new[] { 9, 5, 13, 17 }, new[] { 1, 2, 3, 4 }.Select(t => antes.Count(x => x.tabla == t)));

            var pedidos = antes.Where(x => x.tabla == 3).ToList();
            pedidos[0].ExcelId = 4;
            pedidos[0].SqlName = "Numero";
            // Only the order mapping rows are sent, and the service replaces each row that has the
            // same tabla and columnId.
            await Apis.SaveSyncSettingsTable(pedidos);

            var settings = (await Apis.GetSyncSettings()).data;
            settings.ConnectionSource = 1;
            settings.productsTable = "dbo.Productos";
            await Apis.SaveSyncSetting(settings);

            var despues = (await Apis.GetSyncTables()).data;
            // The total stays at 44, so the save replaced rows instead of adding them.
            Assert.Equal(44, despues.Count);
            // The service orders rows by tabla and then columnId, so the first tabla 3 row is the
            // one changed above.
            var pedido = despues.Where(x => x.tabla == 3).First();
            Assert.Equal(4, pedido.ExcelId);
            Assert.Equal("Numero", pedido.SqlName);
            // Comparing the serialized tabla 1 rows shows that a save for one table leaves another
            // untouched.
            Assert.Equal(JsonConvert.SerializeObject(antes.Where(x => x.tabla == 1)),
                JsonConvert.SerializeObject(despues.Where(x => x.tabla == 1)));

            // A second login gets a new token for the same company and reads the settings just
            // saved.
            var leidos = (await new ApiRest((await Entrar()).token).GetSyncSettings()).data;
            Assert.Equal(1, leidos.ConnectionSource);
            Assert.Equal("dbo.Productos", leidos.productsTable);
        }

        [Fact]
        public async Task Cada_Sync_informa_las_filas_guardadas()
        {
            ApiRest Apis = new ApiRest((await Entrar()).token);

            var clientes = await Apis.SyncCustomers(new List<CustomerAdd>
            {
                new CustomerAdd { code = "C1", contactname = "Ana" },
                new CustomerAdd { code = "C2", contactname = "Luis", latitude = 4.6 }
            });
            var productos = await Apis.SyncProducts(new List<ProductAdd>
            {
                new ProductAdd { sku = "P1", name = "Mesa", price = 10.5 },
                new ProductAdd { sku = "P2", name = "Silla" }
            });
            var pedidos = await Apis.SyncOrderSimple(new List<OrderCViewModelImport>
            {
                new OrderCViewModelImport { orderno = "100", customercode = "C1" },
                new OrderCViewModelImport { orderno = "101", customercode = "C2" }
            });
            // Both lines belong to order 100 but have different skus, so they count as two rows.
            var lineas = await Apis.SyncOrderDetails(new List<OrderDViewModelImport>
            {
                new OrderDViewModelImport { orderno = "100", sku = "P1", qty = "2" },
                new OrderDViewModelImport { orderno = "100", sku = "P2", qty = "1" }
            });

            foreach (ApiData respuesta in new[] { clientes, productos, pedidos, lineas })
            {
                Assert.Equal(1, respuesta.status);
                // data arrives as an untyped JSON number, so Convert.ToInt32 makes it an int for
                // the comparison.
                Assert.Equal(2, Convert.ToInt32(respuesta.data));
            }
        }
    }
}
