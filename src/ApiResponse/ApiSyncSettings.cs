/*
 * Envelope whose data is a single syncSettingApp object from ApisEntity.
 */
using ApisEntity;

namespace ApiResponse
{
    public class ApiSyncSettings
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public syncSettingApp data { get; set; }
    }
}
