// Stand-in for Unity Analytics (UnityEngine.Analytics): each custom event is printed with its data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => CustomEvent(customEventName, new Dictionary<string, object>());

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("analytics: " + customEventName + string.Concat(eventData.Select(pair => " " + pair.Key + "=" + pair.Value)));
    }
}
