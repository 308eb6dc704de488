/*
 * Envelope whose data is a list of driversCompanyReportNew_Result rows; data stays null until
 * assigned.
 */
using JalbeVel.Clases;
using System.Collections.Generic;

namespace ApiResponse
{
    public class ApiDrivers
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public List<driversCompanyReportNew_Result> data { get; set; }
    }
}
