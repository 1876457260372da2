/*
 * Forwards Unity's FixedUpdate, Update and LateUpdate to registered IUpdateMono objects in
 * registration order, skipping null entries and any whose IsEnable returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpdateSystem : SingletonMono<UpdateSystem>
{
    List<IUpdateMono> UpdateMonos = new List<IUpdateMono>();

    void Start()
    {

    }

    void FixedUpdate()
    {
        // Count is read on each pass, so entries added during the loop run in the same frame.
        for (int i = 0; i < UpdateMonos.Count; i++)
        {
            if (UpdateMonos[i] != null && UpdateMonos[i].IsEnable())
            {
                UpdateMonos[i].FixedUpdateDo();
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < UpdateMonos.Count; i++)
        {
            if (UpdateMonos[i] != null && UpdateMonos[i].IsEnable())
            {
                UpdateMonos[i].UpdateDo();
            }
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < UpdateMonos.Count; i++)
        {
            if (UpdateMonos[i] != null && UpdateMonos[i].IsEnable())
            {
                UpdateMonos[i].LateUpdateDo();
            }
        }
    }

    public void AddUpdateMono(IUpdateMono updateMono)
    {
        // Duplicates are not checked, so adding one object twice runs its callbacks twice per
        // frame.
        UpdateMonos.Add(updateMono);
    }

    public void RemoveMono(IUpdateMono updateMono)
    {
        // Removes only the first matching entry.
        UpdateMonos.Remove(updateMono);
    }

    private void OnDestroy()
    {
        UpdateMonos.Clear();
    }

}
