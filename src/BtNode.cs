/// <summary>
/// Results of a behaviour tree node; Bot's actions return them.
/// </summary>
public class BtNode {
	public const int FAIL = 0;
	public const int SUCCESS = 1;
}
