using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction the tween should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The signed values let the direction act as a multiplier: -1 plays backward, 1 forward,
		/// and 0 toggles.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Whether the target game object will become disabled after the same amount of time as it took to activate it.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs line up with Direction, so the object is disabled only when the finished play
		/// direction matches this value.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do if the target game object is currently disabled on activation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Source of when the trigger should be fired.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
