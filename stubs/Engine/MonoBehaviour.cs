// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions: the engine cannot be had
// here. World.cs runs them in the frame.
using System.Collections;
using System.Linq;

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
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal int yieldFrame;
        internal double resumeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = World.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, value == null ? new object[0] : new[] { value });
            return World.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in World.coroutines.Where(c => c.routine == routine)) c.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in World.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in World.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public void Invoke(string methodName, float time) { World.Invoke(this, methodName, time); }

        public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
