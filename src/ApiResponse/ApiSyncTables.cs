/*
 * Envelope whose data is a list of syncAppTables; it starts null, so assign it before iterating.
 */
using ApisEntity;
using System.Collections.Generic;

namespace ApiResponse
{
    public class ApiSyncTables
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public List<syncAppTables> data { get; set; }
    }
}
