/*
 * Lazily found singleton that instantiates the text prefab, sets its Text to the given string and
 * parents it here at local offset (130, 0, 0).
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatedText : MonoBehaviour {

    static FloatedText _instance;
    public static FloatedText Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<FloatedText>();
            }
            return _instance;
        }
    }

    public Object textPrefab;

    public void PrintText(string inputText)
    {
        GameObject go = Instantiate (textPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.GetComponent<Text> ().text = inputText;
        go.transform.SetParent (transform);
        // Set after parenting, since SetParent keeps the world position.
        go.transform.localPosition = new Vector3(130, 0, 0);
    }
}
