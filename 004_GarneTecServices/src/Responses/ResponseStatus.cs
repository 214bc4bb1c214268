/*
 * The explicit numbers make Ok the default value of ResponseStatus.
 */
namespace GarneTec.Services.Responses
{
    public enum ResponseStatus
    {
        Ok = 0,

        Error = 1
    }
}
