// Stand-in for the Unity engine (UnityEngine.Canvas): the component that the scene's root UI object carries; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
