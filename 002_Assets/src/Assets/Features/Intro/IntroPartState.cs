// What IntroScreen is doing with the current picture.
public enum IntroPartState
{
	/// <summary>
	/// As the first member, this is the enum's default value.
	/// </summary>
	IntroPartState_None,
	IntroPartState_FadeIn,
	IntroPartState_Alive,
	IntroPartState_FadeOut,
	IntroPartState_Pause
}
