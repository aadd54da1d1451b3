namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the target game object after the animation completes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values mirror Direction: -1 for reverse, 1 for forward, and 0 for neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
