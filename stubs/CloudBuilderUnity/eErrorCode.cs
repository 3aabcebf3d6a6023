// Stand-in for the game server SDK (CloudBuilderUnity) and the server behind it: the SDK's error codes.
namespace CloudBuilderUnity
{
    public enum eErrorCode
    {
        enOK = 0,
        enNetworkError,
        enBadParameters,
        enNotLogged,
        enBadCredentials,
        enNotFound,
        enNotEnoughResources,
    }
}
