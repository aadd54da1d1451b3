namespace AnimationOrTween
{
	/// <summary>
	/// Which types of events can trigger a play action.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		/// <summary>
		/// The True and False variants match only that state of the event.
		/// </summary>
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
