namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the target game object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is the default zero value, so enabling must be chosen.
		/// </summary>
		DoNothing,
		EnableThenPlay,
	}
}
