// Stand-in for CN Controls' input manager: the on-screen joystick's axes, which the host sets.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        // for the host: where the player holds the joystick
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}
