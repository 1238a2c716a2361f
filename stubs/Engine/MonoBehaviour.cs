// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions: the engine cannot be had
// here. World.cs runs them in the frame.
using System.Collections;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingFor;
        internal int yieldFrame;
        internal double resumeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = World.FindMethod(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return World.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public void Invoke(string methodName, float time) { World.Invoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }
}
