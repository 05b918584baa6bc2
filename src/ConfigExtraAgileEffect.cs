/*
 * Maps a pair of quality id and agile count to a float effect value taken from the serialized
 * rows. GetExtraAgileEffect returns 1 for any pair that is not listed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ConfigExtraAgileEffect : ScriptableObject, INodeData<ExtraAgileEffectNode>, IConfigBaseData
{
    public ExtraAgileEffectNode[] _NodeList;
    public ExtraAgileEffectNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/BasePropertyConfig/ExtraAgileEffect.xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public bool RuntimeInit { get { return true; } }

    /// <summary>
    /// Keyed by KeyValuePair(QualityID, AgileNum), which compares both values, so (3, 5) and (5, 3)
    /// are separate entries.
    /// </summary>
    public Dictionary<KeyValuePair<int, int>, float> configExtraEffect = new Dictionary<KeyValuePair<int, int>, float>();

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            ExtraAgileEffectNode xDataNode = null;
            for (int i = 0; i < _NodeList.Length; ++i)
            {
                xDataNode = _NodeList[i];
                // Dictionary.Add throws on a repeated (QualityID, AgileNum) pair, which stops the
                // loop. The other loaders here log the clash and overwrite instead.
                configExtraEffect.Add(new KeyValuePair<int, int>(xDataNode.QualityID, xDataNode.AgileNum), xDataNode.Effect);
            }
        }
    }

    public float GetExtraAgileEffect(int qualityid, int agilenum)
    {
        float value = 1f;

        // TryGetValue sets value to 0 on a miss, so the else branch returns 1 explicitly. For
        // example, quality 4 with agile count 7, if not configured, yields 1.
        if (this.configExtraEffect.TryGetValue(new KeyValuePair<int, int>(qualityid, agilenum), out value))
        {
            return value;
        }
        else
        {
            return 1f;
        }
    }
}
