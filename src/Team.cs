using System.Collections.Generic;

/// <summary>
/// One side: id 1 plays on the left and attacks toward +x (idx 0), id -1 on the right (idx 1).
/// </summary>
public class Team {
	public int id;
	public int idx;
	public int hp;
	public List<Controller> players = new List<Controller>();
	public List<Character> chars = new List<Character>();
	// One bar per character of the team, set by Gameplay.InitTeams.
	public RageBar[] rageBars = new RageBar[2];
	public Goal goal;
	// CORNER only.
	public Goal goal2;

	public Team(int _id) {
		id = _id;
		idx = id == 1 ? 0 : 1;
	}
}
