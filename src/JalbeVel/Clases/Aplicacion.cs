using System.Linq;

namespace JalbeVel.Clases
{
    /// <summary>
    /// Texts of the windows in the user's language, from the list loaded at login.
    /// </summary>
    static class Aplicacion
    {
        /// <summary>
        /// Spa text when LangId is 2, else Eng; defecto when the id is not in _Langs or its text is
        /// empty.
        /// </summary>
        public static string getLang(int id, string defecto)
        {
            var lang = SettingsApp._Langs.FirstOrDefault(x => x.id == id);
            if (lang == null)
                return defecto;
            string texto = SettingsApp.LangId == 2 ? lang.Spa : lang.Eng;
            return string.IsNullOrEmpty(texto) ? defecto : texto;
        }
    }
}
