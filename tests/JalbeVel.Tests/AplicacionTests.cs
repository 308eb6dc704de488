/*
 * Logs in, loads the language texts into the shared SettingsApp state, and checks that getLang
 * answers in the current language.
 */
using System.Threading.Tasks;
using JalbeVel.Clases;
using Xunit;

namespace JalbeVel.Tests
{
    [Collection("Servidor")]
    public class AplicacionTests
    {
        [Fact]
        public async Task getLang_da_el_texto_del_idioma_o_el_de_defecto()
        {
            loginDriver login = await ApiRestTests.Entrar();
            SettingsApp.LangId = login.usuario.langId ?? 1;
            SettingsApp._Langs = await new ApiRest(login.token).GetLangs();

            Assert.Equal("Code", Aplicacion.getLang(26, "Codigo"));
            SettingsApp.LangId = 2;
            Assert.Equal("Código", Aplicacion.getLang(26, "Code"));
            // Id 999 has no text loaded, so the passed default comes back as is.
            Assert.Equal("Sin texto", Aplicacion.getLang(999, "Sin texto"));
        }
    }
}
