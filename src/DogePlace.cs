/*
 * Drives a slot's visuals: it switches the frame sprite between three states and shows or hides
 * the back-tip sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DogePlace : MonoBehaviour
{
	public Transform TransformThis;

	[SerializeField] private SpriteRenderer SpriteRendererDogePlace;
	[SerializeField] private SpriteRenderer SpriteRendererBackTips;


	[SerializeField] private SpriteRenderer SpriteRendererLevel;
	[SerializeField] private Sprite[]		SpritesLevel;

	[SerializeField] private Sprite[] SpritesDogePlace = new Sprite[3];
	void Start()
	{

	}

	/// <summary>
	/// Index 1 is the same-ID frame, 0 is plain and 2 is orange, so SpritesDogePlace needs at least
	/// three entries.
	/// </summary>
	public void ShowSameDogeIDPlace()
    {
		SpriteRendererDogePlace.sprite = SpritesDogePlace[1];
    }
	public void CancelSameDogeIDPlace()
    {
		SpriteRendererDogePlace.sprite = SpritesDogePlace[0];
    }
	public void ShowOrangePlace()
    {
		SpriteRendererDogePlace.sprite = SpritesDogePlace[2];
    }
	public void ShowBackTips(bool show)
    {
		// A clear color hides the back tip without disabling its renderer.
		SpriteRendererBackTips.color = show ? Color.white : Color.clear;
    }

	public void SetLevel(int level = -1)
    {
		if(level == -1)
        {
			
		}
		else
        {
			
        }
    }
}
