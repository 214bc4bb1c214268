/*
 * Gives response types a shared status that callers can read and set.
 */
namespace GarneTec.Services.Responses
{
    public interface IResponse
    {
        ResponseStatus ResponseStatus { get; set; }
    }
}
