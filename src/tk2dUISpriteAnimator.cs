using UnityEngine;

/// <summary>
/// UI friendly Sprite Animator. 
/// Because the default Update differs from UIManager's one, we have to take care of the animation update ourselves.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	/// <summary>
	/// This uses UI time, so animations keep running while the game is paused.
	/// </summary>
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
