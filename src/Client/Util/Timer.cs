/*
 * Runs registered actions repeatedly from one hidden GameObject, which is created on the first
 * registration and kept across scene loads. CyclicExecute returns an increasing id that UnRegister
 * takes. Update advances every task by the frame time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Util
{
    /// <summary>
    /// 周期执行：每隔interval秒执行一次，直到UnRegister
    /// </summary>
    public class Timer : MonoBehaviour
    {
        private class Task
        {
            public float Interval;
            public float Elapsed;
            public Action Action;
        }

        private static Timer _instance;
        private static long _lastId = 0;
        private static Dictionary<long, Task> _tasks = new Dictionary<long, Task>();

        private static void _EnsureTicking()
        {
            if (null == _instance)
            {
                GameObject go = new GameObject("TimerObj");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Timer>();
            }
        }

        public static long CyclicExecute(float interval, Action action)
        {
            _EnsureTicking();
            _tasks.Add(++_lastId, new Task { Interval = interval, Action = action });
            return _lastId;
        }

        public static void UnRegister(long id)
        {
            _tasks.Remove(id);
        }

        private void Update()
        {
            // Iterates over a copy, so an action may register or unregister tasks during the loop;
            // the ContainsKey check skips a task removed earlier in the same frame. A task fires
            // at most once per frame. Subtracting the interval keeps leftover time: interval 1
            // with 1.2 s elapsed fires and keeps 0.2.
            foreach (KeyValuePair<long, Task> pair in new List<KeyValuePair<long, Task>>(_tasks))
            {
                Task task = pair.Value;
                task.Elapsed += Time.deltaTime;
                if (task.Elapsed >= task.Interval && _tasks.ContainsKey(pair.Key))
                {
                    task.Elapsed -= task.Interval;
                    task.Action();
                }
            }
        }
    }
}
