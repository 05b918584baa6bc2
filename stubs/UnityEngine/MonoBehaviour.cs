// Stand-in for the Unity engine: a script component; messages, coroutines and invokes run in the stand-in's frame loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // A name that matches no method gives null here, and the call quietly returns null.
            // Unity logs an error that the coroutine couldn't be started.
            return Engine.StartCoroutine(this, Messages.Invoke(this, methodName, value, value != null) as IEnumerator, methodName);
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.routine == routine).ToArray()) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName).ToArray()) c.Stop(); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time, rate = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time, rate = repeatRate }); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(p => p.owner == this && p.method == methodName); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
