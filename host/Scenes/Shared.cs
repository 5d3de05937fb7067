// Scene parts that several scenes share.
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
	// One-shot effects end by themselves after this many seconds; the others are ended by their callers.
	static readonly string[] oneShotVfx = { "PLAYERSMASH1", "PLAYERSMASH2", "WALLHIT", "GOALHIT1", "GOALHIT2", "MINIONHIT", "ASTEROIDHIT", "DASH",
		"AIRSMASH1HIT", "AIRSMASH2HIT", "NUMBER1", "NUMBER2", "NUMBER3", "NUMBER4", "SNATCH1", "SNATCH2", "BOOKWALLSHATTER1", "BOOKWALLSHATTER2",
		"RADENFINGERS1", "RADENFINGERS2", "BALLTRAIL", "FASTFINGERS1", "FASTFINGERS2", "BOOKWALLTRAIL", "AIRSMASH1TRAIL", "AIRSMASH2TRAIL", "ULTRAGLOW", "SNATCHTRAIL" };

	/// <summary>The effect pool: one prefab per VfxManager id, named after its constant, kept inactive until Begin.</summary>
	static VfxManager VfxPool()
	{
		var ids = typeof(VfxManager).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral).OrderBy(f => (int)f.GetValue(null)).ToArray();
		var prefabs = new GameObject[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject p = Prefab(ids[i].Name, false, typeof(SpriteRenderer));
			p.GetComponent<SpriteRenderer>().sprite = Sprite(ids[i].Name);
			p.AddComponent<Vfx>().lifetime = oneShotVfx.Contains(ids[i].Name) ? 0.6f : 0;
			p.SetActive(false);
			prefabs[i] = p;
		}
		VfxManager manager = Add<VfxManager>("VfxManager");
		manager.prefabs = prefabs;
		return manager;
	}
}
