// Stand-in for the Flurry analytics service: logs each timed event that begins and ends.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public class Flurry
    {
        public static readonly Flurry Instance = new Flurry();
        readonly HashSet<string> running = new HashSet<string>();

        public void BeginLogEvent(string eventName)
        {
            running.Add(eventName);
            Debug.Log("Flurry begin: " + eventName);
        }

        public void EndLogEvent(string eventName)
        {
            if (running.Remove(eventName))
                Debug.Log("Flurry end: " + eventName);
        }
    }
}
