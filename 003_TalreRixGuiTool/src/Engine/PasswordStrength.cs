/*
 * Password strength levels numbered 0–4 from weakest to strongest, so they compare by order.
 */
namespace TalreRix.GuiTool.Engine
{
	public enum PasswordStrength
	{
		VeryWeak  = 0,
		Weak      = 1,
		Good      = 2,
		Strong    = 3,
		VeryStrong = 4,
	}
}
