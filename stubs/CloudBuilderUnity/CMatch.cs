// Stand-in for the game server SDK (CloudBuilderUnity) and the server behind it: a match, named by the SDK's delegates only.
namespace CloudBuilderUnity
{
    public class CMatch
    {
    }
}
