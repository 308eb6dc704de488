/*
 * One language row: a long id paired with the Eng and Spa strings.
 */
namespace ApiResponse
{
    public class LangSyncApp
    {
        public long id { get; set; }
        public string Eng { get; set; }
        public string Spa { get; set; }
    }
}
