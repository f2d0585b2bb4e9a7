/*
 * Spawns a random prefab of its resource type as a child, with a saved flag keyed by the object's
 * name deciding whether it exists. Start creates the child when the saved value is 1, which is
 * also the default when nothing is saved. Set stores a new value.
 */
using UnityEngine;

public class ResourceObject : MonoBehaviour
{
    public ResourceType type;
    public void Set(int value)
    {
        // Objects with the same name share one saved flag.
        PlayerPrefs.SetInt(gameObject.name, value);
        if (value == 1)
        {
            // The child-count check prevents a second spawn when the resource already exists.
            // Setting 0 only saves the flag; an existing child stays until the next load, when
            // Start skips creation.
            if (transform.childCount == 0)
                Create();
        }
    }

    void Create()
    {
        GameObject go = null;
        switch (type)
        {
            case ResourceType.Tree:
                // Random.Range with integers excludes the maximum, so the index runs from 0 to
                // Length-1.
                go = Instantiate(GameController.Instance.trees[Random.Range(0, GameController.Instance.trees.Length)]);
                break;

            case ResourceType.Rock:
                go = Instantiate(GameController.Instance.rocks[Random.Range(0, GameController.Instance.rocks.Length)]);
                break;

            case ResourceType.Bush:
                go = Instantiate(GameController.Instance.bushes[Random.Range(0, GameController.Instance.bushes.Length)]);
                break;
            case ResourceType.Flower:
                go = Instantiate(GameController.Instance.flowers[Random.Range(0, GameController.Instance.flowers.Length)]);

                break;
        }

        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    void Start()
    {
        int value = PlayerPrefs.GetInt(gameObject.name, 1);
        if (value == 1)
        {
            Create();
        }
    }
}
