/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
namespace Game.Build
{
    class TweenValue
    {
        public TweenValue()
        {
        }
    }
}
