// Plain stand-ins for the post-processing stack's effect renderer (PostProcessingBehaviour: nothing is
// drawn, only enabled is used) and its GraphicsUtils.Destroy, which destroys the object given.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Engine.DestroyNow(obj); }
    }
}
