// Stand-in for the CnControls on-screen joystick plug-in's input reader, CnControls.CnInputManager: each axis reads
// what the joystick last wrote for it. The host and tests write it in the joystick's place (SetAxis).
using System.Collections.Generic;

namespace CnControls
{
    public class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// 0 for an axis that nothing has written.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// Stand-in only: what the on-screen joystick would write for that axis.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }
}
