/*
 * An OnInit hook for objects that need initialization.
 */
namespace TELVOVIO.Engine
{
    public interface IInitiable
    {
        void OnInit();
    }

}
