/*
 * Points each listed reference atlas at an SD or HD atlas loaded from Resources, picked by
 * DeviceInfo.IsSD, once on Awake and only outside the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionSwitching : MonoBehaviour
{
    bool _useSDAssets;

    [SerializeField]
    List<UIAtlas> _referenceAtlases = new List<UIAtlas>();

    // Use this for initialization
    void Awake()
    {
        // In the editor the atlas replacements are left untouched.
        if (!Application.isEditor)
        {
            SetReferenceAtlases();
        }
    }

    private void SetReferenceAtlases()
    {
        _useSDAssets = DeviceInfo.IsSD();
        foreach (UIAtlas atlas in _referenceAtlases)
        {
            // Null list entries are skipped; for example an atlas named Menu on an SD device loads
            // GUI/Atlas/Menu_SD, and a missing resource leaves replacement null.
            if (_useSDAssets && atlas != null)
            {
                Debug.Log("ResolutionSwitching.cs - Loading Atlas:GUI/Atlas/" + atlas.name + "_SD");
                atlas.replacement = Resources.Load("GUI/Atlas/" + atlas.name + "_SD", typeof(UIAtlas)) as UIAtlas;
            }
            else if (atlas != null)
            {
                Debug.Log("ResolutionSwitching.cs - Loading Atlas:GUI/Atlas/" + atlas.name + "_HD");
                atlas.replacement = Resources.Load("GUI/Atlas/" + atlas.name + "_HD", typeof(UIAtlas)) as UIAtlas;
            }
        }

    }
}
