// Stand-in for UnityEngine's Animator (Unity is an engine and isn't rebuilt here): bool, float and trigger
// parameters, and clip events given by the scene (AddEvent) that call a method on the object after a delay.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A parameter holds while its value is above 0: a true bool, a set trigger, a positive float.
        Dictionary<string, float> values = new Dictionary<string, float>();
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        List<ClipEvent> events = new List<ClipEvent>();

        struct ClipEvent
        {
            public string parameter, method;
            public float delay, time;
            public bool repeat;
            public int fired;
        }

        // Stand-in only, for the host's inspect: the parameters that hold now.
        public string parameters => string.Join(",", values.Where(v => v.Value != 0f).Select(v => v.Key + "=" + v.Value));
        public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; }
        public bool GetBool(string name) => GetFloat(name) > 0f;
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) => values.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) { triggers[name] = true; values[name] = 1f; }

        // Host-facing (not Unity API): `method` is sent `delay` s after `parameter` starts to hold, and with
        // repeat again every `delay` s while it holds; it is cancelled if the parameter stops holding first.
        public void AddEvent(string parameter, float delay, string method, bool repeat = false)
        {
            events.Add(new ClipEvent { parameter = parameter, delay = delay, method = method, repeat = repeat });
        }

        internal static void StepAll(float dt)
        {
            foreach (Animator a in Object.FindObjectsOfType(typeof(Animator)))
                if (a.isActiveAndEnabled) a.Step(dt);
        }

        void Step(float dt)
        {
            var due = new List<int>();
            for (int i = 0; i < events.Count; i++)
            {
                ClipEvent e = events[i];
                if (!GetBool(e.parameter)) { e.time = 0f; e.fired = 0; }
                else if (e.repeat || e.fired == 0)
                {
                    e.time += dt;
                    if (e.time >= e.delay - 1e-4f) due.Add(i);
                }
                events[i] = e;
            }
            // The longest overdue first; each is checked again, since an earlier method may change parameters.
            foreach (int i in due.OrderByDescending(i => events[i].time - events[i].delay).ToList())
            {
                if (!isActiveAndEnabled) return;
                ClipEvent e = events[i];
                if (!GetBool(e.parameter) || (!e.repeat && e.fired > 0) || e.time < e.delay - 1e-4f) continue;
                e.fired++;
                e.time = e.repeat ? e.time - e.delay : 0f;
                events[i] = e;
                if (triggers.ContainsKey(e.parameter) && events.All(x => x.parameter != e.parameter || x.fired > 0))
                {
                    values[e.parameter] = 0f;
                    for (int k = 0; k < events.Count; k++)
                        if (events[k].parameter == e.parameter) events[k] = new ClipEvent { parameter = e.parameter, method = events[k].method, delay = events[k].delay, repeat = events[k].repeat };
                }
                gameObject.Send(e.method);
            }
        }
    }
}
