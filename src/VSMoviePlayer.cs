// SKELETON
public class VSMoviePlayer : UnityEngine.MonoBehaviour
{
}
