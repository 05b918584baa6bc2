/*
 * Keeps atlas layouts per texture and prefab/model pairs in serialized arrays, and mirrors them
 * into private dictionaries for lookup. Awake fills the dictionaries from the arrays. AddTexture
 * and AddPrefab change only the dictionaries, and UpdateSerialObject copies the dictionaries back
 * into the arrays. So additions reach the serialized arrays only after UpdateSerialObject runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One atlas entry: the source texture, its atlas index and a scale/offset rectangle.
/// </summary>
[System.Serializable]
public class AtlasTextureLayout
{
    public Texture2D mainTexture;
    public int index;
    public Rect scaleOffset;
}

/// <summary>
/// One prefab linked to the model it belongs to.
/// </summary>
[System.Serializable]
public class ObjectPair
{
    public UnityEngine.Object prefab;
    public UnityEngine.Object model;
}

public class AtlasDatabase : ScriptableObject
{
    public AtlasTextureLayout[] layouts;
    public ObjectPair[] prefabs;

    private Dictionary<Texture2D, AtlasTextureLayout> texture2Layout = new Dictionary<Texture2D, AtlasTextureLayout>();
    /// <summary>
    /// One model can map to many prefabs, while prefab2Model maps each prefab to a single model.
    /// </summary>
    private Dictionary<UnityEngine.Object, List<UnityEngine.Object>> model2Prefab = new Dictionary<UnityEngine.Object, List<UnityEngine.Object>>();
    private Dictionary<UnityEngine.Object, UnityEngine.Object> prefab2Model = new Dictionary<UnityEngine.Object, UnityEngine.Object>();

    public void Awake()
    {
        // If either array is null, both dictionaries stay empty, even when the other array has
        // data.
        if (layouts == null || prefabs == null)
            return;
        foreach (AtlasTextureLayout l in layouts)
        {
            // Dictionary.Add throws on a repeated texture, and likewise on a repeated prefab
            // further down, so the arrays must not hold duplicates.
            texture2Layout.Add(l.mainTexture, l);
        }
        foreach (ObjectPair p in prefabs)
        {
            prefab2Model.Add(p.prefab, p.model);
            List<UnityEngine.Object> objs;
            if (!model2Prefab.TryGetValue(p.model, out objs))
            {
                objs = new List<UnityEngine.Object>();
                model2Prefab.Add(p.model, objs);
            }
            objs.Add(p.prefab);
        }
    }

    /// <summary>
    /// The three lookups use the dictionary indexer, so an unknown key throws KeyNotFoundException
    /// instead of returning null.
    /// </summary>
    public AtlasTextureLayout GetLayoutByTexture(Texture2D tex)
    {
        return texture2Layout[tex];
    }

    public List<UnityEngine.Object> GetPrefabsByModel(UnityEngine.Object model)
    {
        return model2Prefab[model];
    }

    public UnityEngine.Object GetModelByPrefab(UnityEngine.Object prefab)
    {
        return prefab2Model[prefab];
    }

    /// <summary>
    /// If the prefab already has a model, prefab2Model keeps that first model, but the prefab is
    /// still added to the given model's list. The Contains check stops a prefab from being listed
    /// twice under one model.
    /// </summary>
    public void AddPrefab(UnityEngine.Object model, UnityEngine.Object prefab)
    {
        UnityEngine.Object m;
        if (!prefab2Model.TryGetValue(prefab, out m))
        {
            prefab2Model.Add(prefab, model);
        }
        List<UnityEngine.Object> p;
        if (!model2Prefab.TryGetValue(model, out p))
        {
            p = new List<UnityEngine.Object>();
            model2Prefab.Add(model, p);
            p.Add(prefab);
        }
        else
        {
            if (!p.Contains(prefab))
            {
                p.Add(prefab);
            }
        }
    }

    /// <summary>
    /// If the texture is already registered, the call does nothing, so the first index and
    /// rectangle win.
    /// </summary>
    public void AddTexture(Texture2D tex, int index, Rect scaleOffset)
    {
        AtlasTextureLayout t;
        if (!texture2Layout.TryGetValue(tex, out t))
        {
            t = new AtlasTextureLayout();
            t.mainTexture = tex;
            t.index = index;
            t.scaleOffset = scaleOffset;
            texture2Layout.Add(tex, t);
        }
    }

    public void UpdateSerialObject()
    {
        // An empty dictionary leaves the matching array as it was instead of clearing it. The
        // pairs are written in the dictionary's enumeration order.
        if (texture2Layout.Values.Count > 0)
        {
            layouts = new AtlasTextureLayout[texture2Layout.Values.Count];
            texture2Layout.Values.CopyTo(layouts, 0);
        }
        if (prefab2Model.Count > 0)
        {
            prefabs = new ObjectPair[prefab2Model.Count];
            int i = 0;
            foreach (KeyValuePair<UnityEngine.Object, UnityEngine.Object> pair in prefab2Model)
            {
                prefabs[i] = new ObjectPair();
                prefabs[i].prefab = pair.Key;
                prefabs[i].model = pair.Value;
                i++;
            }
        }
    }
}
