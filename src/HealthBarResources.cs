/*
 * Shows a bar filled to a given fraction and color. The bar and the elite marker hide once timer
 * seconds pass without another SetValue call.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarResources : MonoBehaviour 
{
	public GameObject bar;
	public Image ind;
	public float timer = 4f;
	public TreeController res;
	public Text text;
	public GameObject eliteImage;
	float t;

	void Update()
	{
		t -= Time.deltaTime;
		if (t < 0f && bar.activeSelf)
		{
			bar.SetActive(false);
			eliteImage.SetActive(false);
		}
	}

	public void SetValue(float v, Color color, bool isElite = false)
	{
		eliteImage.SetActive(isElite);
		ind.color = color;
		if (v < 0)
			bar.SetActive(false);
		else
		{
			ind.fillAmount = v;
			bar.SetActive(true);
			t = timer;
		}
	}
}
