/*
 * Manages named AudioSource children. At Start, each configured Sound gets a child of the same
 * name, reusing an existing one, with its clip, loop flag and volume applied. PlaySound and
 * SetVolume find that child by name to start, stop or adjust it. PlaySoundAt instead searches the
 * children of another transform. Instance finds the scene's manager on first use and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{

    private static SoundManager _instance;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }

            return _instance;
        }
    }

    [System.Serializable]
    private class Sound
    {
        public string name;
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Percent scale: Start multiplies by 0.01, so 100 becomes 1.0 and 50 becomes 0.5.
        /// </summary>
        public float volume = 100;
    }
    [SerializeField]
    private Sound[] clips;

    public void PlayRandomSound(string name)
    {

    }

    public void PlaySoundAt(string name, Transform tr, bool value = true)
    {
        Transform element = null;
        // The loop never breaks, so when names repeat the last matching child is used.
        for (int i = 0; i < tr.childCount; i++)
            if (tr.GetChild(i).name == name)
                element = tr.GetChild(i);
        if (element != null)
            PlaySound(name, element, value);
        else
            Debug.LogWarning("Cant find object");
    }

    public void PlaySound(string name, bool play = true)
    {
        Transform obj = transform.Find(name);
        if (obj && obj.GetComponent<AudioSource>())
        {
            PlaySound(name, obj, play);
        }
        else
            Debug.LogWarning("Cant find object");
    }

    /// <summary>
    /// tr must carry an AudioSource; this overload only toggles it.
    /// </summary>
    public void PlaySound(string name, Transform tr, bool play = true)
    {
        if (play)
        {
            tr.GetComponent<AudioSource>().Play();
        }
        else
        {
            tr.GetComponent<AudioSource>().Stop();
        }
    }

    public void SetVolume(string name, float value)
    {
        Transform obj = transform.Find(name);
        if (obj)
            obj.GetComponent<AudioSource>().volume = value;
        else
            Debug.LogWarning("Cant find object");
    }

    private void Start()
    {
        for (int i = 0; i < clips.Length; i++)
        {
            GameObject go;
            Transform obj = transform.Find(clips[i].name);
            if (obj)
                go = obj.gameObject;
            else
            {
                // Missing children are created so later lookups by name find an AudioSource.
                go = new GameObject(clips[i].name);
                go.transform.SetParent(transform);
                go.AddComponent<AudioSource>();
            }

            go.GetComponent<AudioSource>().volume = clips[i].volume * 0.01f;
            go.GetComponent<AudioSource>().clip = clips[i].clip;
            go.GetComponent<AudioSource>().loop = clips[i].loop;
        }
    }
}
