/*
 * Pools visual-effect objects per prefab: each integer constant is an index into prefabs, and
 * lists holds one list of spawned Vfx per index. Awake registers the shared instance and builds
 * the empty lists, so it must run before any GetVfx call. GetVfx reuses the first inactive effect
 * for an id or instantiates a new one, so each pool only grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class VfxManager : MonoBehaviour
{
    public static VfxManager instance;

    public GameObject[] prefabs;
    private List<Vfx>[] lists;

    /// <summary>
    /// Each value must match the position of its prefab in the prefabs array; pairs ending in 1 and
    /// 2 are picked by adding a team index to the first, as Wind does.
    /// </summary>
    public const int  BALLTRAIL= 0;
    public const int  PLAYERSMASH1= 1;
    public const int  WALLHIT= 2;
    public const int  GOALHIT1= 3;
    public const int  GOALHIT2= 4;
    public const int  MINIONHIT= 5;
    public const int  ASTEROIDHIT= 6;
    public const int  PLAYERSMASH2= 7;
    public const int  BALLSPAWN= 8;
    public const int  DASH = 9;
    public const int AIRSMASH1IDLE = 10;
    public const int AIRSMASH2IDLE = 11;
	 public const int AIRSMASH1HIT = 12;
    public const int AIRSMASH2HIT = 13;
	 public const int FASTFINGERS1 = 14;
    public const int FASTFINGERS2 = 15;
	 public const int NUMBER1 = 16;
	 public const int NUMBER2 = 17;
	 public const int NUMBER3 = 18;
	 public const int NUMBER4 = 19;
	 public const int BOOKWALLSHATTER1 = 20;
	 public const int BOOKWALLSHATTER2 = 21;
	 public const int BOOKWALLTRAIL = 22;
	 public const int AIRSMASH1TRAIL = 23;
	 public const int AIRSMASH2TRAIL = 24;
    public const int ULTRAGLOW = 25;
	 public const int SNATCH1 = 26;
    public const int SNATCH2 = 27;
	 public const int BLACKHOLE1 = 28;
    public const int BLACKHOLE2 = 29;
    public const int MINIWIND1 = 30;
    public const int MINIWIND2 = 31;
    public const int GLOBALWIND1 = 32;
    public const int GLOBALWIND2 = 33;
    public const int CHARSTAR = 34;
	 public const int SNATCHPART = 35;
	 public const int SNATCHTRAIL = 36;
	 public const int RADENFINGERS1 = 37;
    public const int RADENFINGERS2 = 38;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Sized from prefabs, so an id at or beyond prefabs.Length throws in GetVfx.
        lists = new List<Vfx>[prefabs.Length];
        for (int i = 0; i < lists.Length; i++)
        {
            lists[i] = new List<Vfx>();
        }
    }

    /// <summary>
    /// Nothing here marks the returned effect active, so repeated calls keep returning the same
    /// object until something sets its isActive.
    /// </summary>
    public Vfx GetVfx(int id)
    {
        Vfx inactiveVfx = null;
        foreach (var vfx in lists[id])
        {
            if (!vfx.isActive)
            {
                inactiveVfx = vfx;
                break;
            }
        }

        if (inactiveVfx == null)
        {
            // New effects spawn at the origin, and callers position them.
            var newVfx = Instantiate(prefabs[id], Vector2.zero, Quaternion.identity);
            inactiveVfx = newVfx.GetComponent<Vfx>();
            lists[id].Add(inactiveVfx);
        }

        return inactiveVfx;
    }
}
