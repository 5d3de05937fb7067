using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the outline trails of the Opening: GetVfx returns an idle one or clones the prefab.
/// </summary>
public class OutlineFxManager : MonoBehaviour
{
	public GameObject prefab;	// carries an OutlineVfx and a SpriteRenderer
	List<OutlineVfx> list = new List<OutlineVfx>();

	public OutlineVfx GetVfx()
	{
		foreach (OutlineVfx vfx in list)
		{
			if (!vfx.isActive)
				return vfx;
		}

		OutlineVfx newVfx = Instantiate(prefab, Vector2.zero, Quaternion.identity).GetComponent<OutlineVfx>();
		list.Add(newVfx);
		return newVfx;
	}
}
