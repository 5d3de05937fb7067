using System.Collections.Generic;

/// <summary>
/// A node of the bot's behaviour tree. A selector succeeds at its first child that succeeds, a
/// sequence fails at its first child that fails, and an action runs the Bot method its ChangeDir id
/// names.
/// </summary>
public class TreeNode {
	public const int SELECTOR = 0;
	public const int SEQUENCE = 1;
	public const int ACTION = 2;

	private Bot bot;
	private int type;
	private int action;
	private List<TreeNode> children = new List<TreeNode>();

	public TreeNode(Bot _bot, int _type, int _action) {
		bot = _bot;
		type = _type;
		action = _action;
	}

	public void AddChild(TreeNode child) {
		children.Add(child);
	}

	public int GetState() {
		if(type == SELECTOR) {
			foreach(TreeNode child in children) {
				if(child.GetState() == BtNode.SUCCESS) {
					return BtNode.SUCCESS;
				}
			}
			return BtNode.FAIL;
		}

		if(type == SEQUENCE) {
			foreach(TreeNode child in children) {
				if(child.GetState() == BtNode.FAIL) {
					return BtNode.FAIL;
				}
			}
			return BtNode.SUCCESS;
		}

		switch(action) {
		case ChangeDir.BALLINRANGE:
			return bot.IsBallInRange();
		case ChangeDir.SMASH:
			return bot.PressSmash();
		case ChangeDir.UNSMASH:
			return bot.UnpressSmash();
		case ChangeDir.NAVIGATE:
			return bot.NavigateSmash();
		case ChangeDir.SETDIR:
			return bot.SetDir();
		case ChangeDir.SETDIR2:
			return bot.SetDir2();
		case ChangeDir.DASH:
			return bot.Dash();
		case ChangeDir.ULTRA:
			return bot.Ultra();
		}
		return BtNode.FAIL;
	}
}
