/*
 * Holds the search text GetOffendersByNameAsync passes on unchanged.
 */
namespace GarneTec.Services.Requests
{
    public class OffenderRequest
    {
        public string SearchString { get; set; }
    }
}
