using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Runs work on a worker thread; the coroutine that Start returns ends, in the frame loop, once
    /// the thread has finished. An exception in the work is logged, not thrown.
    /// </summary>
    public sealed class WaitForThread {
        volatile bool _done;

        public Coroutine Start(MonoBehaviour owner, Action work) {
            Thread thread = new Thread(delegate() {
                try {
                    work();
                }
                catch(Exception e) {
                    Debug.LogException(e);
                }
                finally {
                    _done = true;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return owner.StartCoroutine(Wait());
        }

        IEnumerator Wait() {
            while(!_done) {
                yield return null;
            }
        }
    }
}
