/*
 * Activate gives the player this area's recipe list, pauses the game and opens the crafting
 * window. Leaving the trigger resets the list to None.
 */
using UnityEngine;

public class CraftArea : MonoBehaviour
{
	public RecipeList recList;

	private void OnTriggerEnter(Collider col)
	{
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.CompareTag("Player"))
			Deactivate();
	}

	public void Activate()
	{
		GameController.Instance.playerData.recList = recList;
		GameController.Instance.SetPause(true);
		GameController.Instance.playingPanel.SetActive(false);
		GameController.Instance.inventoryPanel.SetActive(true);
		GameController.Instance.craftwindow.SetActive(true);
		GameController.Instance.inventorywindow.SetActive(false);
	}

	public void Deactivate()
	{
		GameController.Instance.playerData.recList = RecipeList.None;
    }
}
