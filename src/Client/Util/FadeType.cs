/*
 * Fade direction given to fade animations; SceneUtil queues FadeOut ones.
 */
namespace Client.Util
{
    public enum FadeType
    {
        None,
        FadeIn,
        FadeOut,
    }
}
