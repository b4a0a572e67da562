/*
 * Dims the sprite to 0.7 alpha while its tk2dUIItem is held and restores full alpha on release, by
 * polling press state each frame.
 */
using UnityEngine;

public class ButtonID : MonoBehaviour
{
	[HideInInspector]
	public eImageType ID;

	public tk2dSlicedSprite spriteButton;
	
	tk2dUIItem button;
	bool lastPressStatus;
	void Start()
	{
		button = GetComponent<tk2dUIItem>();
		lastPressStatus = button.IsPressed;
	}

	void Update()
	{
		// Acts only on a change, so each press and release fires once.
		if(lastPressStatus != button.IsPressed)
		{
			if(button.IsPressed) OnTouchDown(); else OnTouchUp();
			lastPressStatus = button.IsPressed;
		}
	}

	void OnTouchDown()
	{
		Color col = spriteButton.color;
		col.a = 0.7f;
		spriteButton.color = col;
	}
	void OnTouchUp()
	{
		Color col = spriteButton.color;
		col.a = 1f;
		spriteButton.color = col;
	}
}
