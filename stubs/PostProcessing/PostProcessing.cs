// Stand-in for Unity's Post-processing Stack v1: the camera component and its profile; nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
