/*
 * Shows the coin total padded to six digits each frame, so 42 shows as 000042, and animates coin
 * removal.
 */
using System;
using UnityEngine;

public class CoinsPanel : MonoBehaviour
{
	public tk2dTextMesh text;
	public tk2dUIItem plusButton;
	public tk2dSprite plusSprite;

	public void OnEnable()
	{
		if (!BlockMonsters.Instance.GooglePlay)
		{
			if (plusButton != null)
			{
				plusButton.gameObject.SetActive(false);
			}
			
			if (plusSprite != null)
			{
				plusSprite.gameObject.SetActive(false);
			}
		}
	}

	public void RemoveCoins(int amount)
	{
		int current = BlockMonsters.Instance.CoinsManager.TotalCoins;
		int destination = current - amount;

		// Counts the total down from current to current minus amount over 0.5 s, writing each
		// rounded step to the coins manager and saving only when the tween completes.
		LeanTween.value(gameObject, (float currentAmount) =>
		                {
			BlockMonsters.Instance.CoinsManager.UpdateCoins(Convert.ToInt32(currentAmount));			}, current, destination, 0.5f)
			.setOnComplete(() => { BlockMonsters.Instance.CoinsManager.Save(); });
	}

	// Update is called once per frame
	void Update ()
	{
		text.text = BlockMonsters.Instance.CoinsManager.TotalCoins.ToString("D6");
	}
}
