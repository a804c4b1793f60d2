// Stand-in for Beautiful Transitions' TransitionHelper: the transition in shows the object, the transition out hides it.
using UnityEngine;

namespace FlipWebApps.BeautifulTransitions.Scripts.Transitions
{
    public static class TransitionHelper
    {
        public static void TransitionIn(GameObject target) => target.SetActive(true);
        public static void TransitionOut(GameObject target) => target.SetActive(false);
    }
}
