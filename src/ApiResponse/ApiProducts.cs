/*
 * Envelope carrying a list of products; an unassigned data list stays null, not empty.
 */
using JalbeVel.Clases;
using System.Collections.Generic;

namespace ApiResponse
{
    public class ApiProducts
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public List<products> data { get; set; }
    }
}
