/*
 * Saves placed buildings to PlayerPrefs as a count plus, for each index i, an int type under
 * "Build{i}t" and an "x/y/z" position string under "Build{i}". Start recreates each saved entry
 * from its item prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSaver : MonoBehaviour
{
    private static BuildSaver _instance;
    public static BuildSaver Instance
    {
        get
        {
            // The first lookup caches the scene's BuildSaver; later calls reuse it until that
            // object is destroyed.
            if (_instance == null)
                _instance = FindObjectOfType<BuildSaver>();
            return _instance;
        }
    }

    public List<Build> builds = new List<Build>();

    void Start()
    {
        int count = PlayerPrefs.GetInt("BuildCount", 0);
        for (int i = 0; i < count; i++)
        {
            ItemType type = (ItemType)PlayerPrefs.GetInt("Build" + i + "t", 0);
            // A missing key falls back to "0/0/0", which places the build at the origin.
            string[] pos = PlayerPrefs.GetString("Build" + i, "0/0/0").Split('/');
            Vector3 vec = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
            Add(type, Instantiate(ItemsSetup.Instance.GetStats(type).prefab, vec, Quaternion.identity));
        }
    }

    public void Add(ItemType type, GameObject go)
    {
        builds.Add(new Build { name = type.ToString(), it = type, G_O = go });
    }

    public void SaveAllBuilds()
    {
        // Destroyed objects compare equal to null, so they are dropped before counting. This keeps
        // the saved indexes contiguous, from 0 to Count-1.
        builds.RemoveAll(b => b.G_O == null);
        PlayerPrefs.SetInt("BuildCount", builds.Count);
        for (int i = 0; i < builds.Count; i++)
        {
            Vector3 pos = builds[i].G_O.transform.position;
            PlayerPrefs.SetInt("Build" + i + "t", (int)builds[i].it);
            PlayerPrefs.SetString("Build" + i, pos.x + "/" + pos.y + "/" + pos.z);
        }
    }
}
