/// <summary>
/// Describes the transition state of a screen.
/// </summary>
public enum ScreenState
{
		/// <summary>
		/// Screen is running, but in the process of transitioning on to the active state.
		/// </summary> 
		TransitionOn,

		/// <summary>
		/// Screen is active and receiving input.
		/// </summary> 
		Active,

		/// <summary>
		/// Screen is in the process of transitioning off to exit.
		/// </summary> 
		TransitionOff,

		/// <summary>
		/// Screen is no longer active and is about to removed.
		/// </summary> 
		Hidden,
}
