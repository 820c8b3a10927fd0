// Stand-in for Unity 5's UnityEngine.Experimental.Director.AnimatorControllerPlayable: the playable of an Animator's
// controller, handed to StateMachineBehaviour callbacks as their last argument. The game only receives it.
namespace UnityEngine.Experimental.Director
{
    public class AnimatorControllerPlayable
    {
    }
}
