/*
 * Static fields shared across the process: the token, LangId, the language list, the login model
 * and the sync settings and tables. Each field starts non-null and LangId starts at 1, so reads
 * before any assignment get empty objects.
 */
using System.Collections.Generic;
using ApiResponse;

namespace JalbeVel.Clases
{
    static class SettingsApp
    {
        public static string token = "";
        public static int LangId = 1;
        public static List<LangSyncApp> _Langs = new List<LangSyncApp>();
        public static loginDriver _loginmodel = new loginDriver();
        public static ApiSyncSettings _SyncSettings = new ApiSyncSettings();
        public static List<ApisEntity.syncAppTables> _SyncTables = new List<ApisEntity.syncAppTables>();
    }
}
