/*
 * Serializable mission data: each mission lists sub-missions that count done checks against needed
 * ones, and counts its finished sub-missions; currentMission holds a mission number.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionController : MonoBehaviour
{
    [System.Serializable]
    public class SubMission
    {
        public int doneChecks;
        public int needChecks;
    }

    [System.Serializable]
    public class Mission
    {
        public List<SubMission> subMissions = new List<SubMission>();
        public int doneSubmissions;
    }

    public int currentMission;
    public List<Mission> missions;
}
