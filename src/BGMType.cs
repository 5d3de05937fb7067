/// <summary>
/// Which gameplay music to play: the character whose tracks are used and the arrangement. NORMAL
/// comes first so that it is the default.
/// </summary>
public class BGMType {
	public enum Type {
		NORMAL,
		CHIPTUNE
	}

	public int id;
	public Type type;
}
