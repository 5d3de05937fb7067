/// <summary>
/// Action ids of the bot's behaviour tree. Each names one Bot method (see TreeNode). Composite
/// nodes pass -1, so no id may be -1.
/// </summary>
public class ChangeDir {
	public const int BALLINRANGE = 0;
	public const int SMASH = 1;
	public const int UNSMASH = 2;
	public const int NAVIGATE = 3;
	public const int SETDIR = 4;
	public const int SETDIR2 = 5;
	public const int DASH = 6;
	public const int ULTRA = 7;
}
