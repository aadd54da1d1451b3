namespace AnimationOrTween
{
	/// <summary>
	/// Which direction the animation should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are explicit and signed: Reverse is negative and Forward positive.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
