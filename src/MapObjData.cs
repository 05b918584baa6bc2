/*
 * Plain data holder for one map object: its path, name, transform values and scene script type.
 */
using UnityEngine;
using System.Xml.XPath;
using TeldeRia.Client.Scene;


public class MapObjData
{
    public string path;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 Scale;
    public string name;
    public SceneObjectScriptType sceneObjectScriptType;
}
