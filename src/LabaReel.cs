/*
 * Drives one slot-machine reel. An Animator plays the spin start and stop states, and symbol
 * meshes loaded from an asset bundle are spaced around meshGameObj at equal angles. LoadingReel
 * rebuilds every symbol from a name list, and UpdateReelMesh reloads only the slots whose names
 * changed and then applies the scroll material. SelectFileName turns the ring so a named symbol's
 * slot faces forward. symbols and m_curfiles match index for index; m_curfiles is set as soon as a
 * full load starts, so SelectFileName works from names before the meshes arrive.
 */
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// //拉霸老虎机转轮
/// </summary>
[System.Serializable]
public class LabaReel : MonoBehaviour
{
    /// <summary>
    /// Receives the "Start" and "Stop" states; its speed is set by setSpeed.
    /// </summary>
    public Animator m_spinAnimator;
    /// <summary>
    /// Optional; the break methods do nothing while it is null.
    /// </summary>
    public Animator m_breakAnimator;
    public GameObject meshGameObj;
    /// <summary>
    /// symbols[i] is the mesh instance in slot i of the ring.
    /// </summary>
    List<GameObject> symbols = new List<GameObject>();
    /// <summary>
    /// Slot names matching symbols; a list shorter than 9 makes UpdateReel exit early.
    /// </summary>
    List<string> m_curfiles;
    /// <summary>
    /// The first symbol's shared material, captured once and restored when scrolling is turned off.
    /// </summary>
    Material m_curMaterial;
    /// <summary>
    /// Handles kept so a new request can stop a load that is still running before starting its own.
    /// </summary>
    Coroutine m_LoadingCor;
    Coroutine m_UpdateReelMesh;
    public LabaReel()
    {
    }

    /// <summary>
    /// Taken from LaBaStateManager the first time SetMaterials runs, unless it was already set.
    /// </summary>
    public Material m_ScrollMaterial;

    void Start()
    {
    }

    public void startSpin()
    {
        play("Start");
    }

    /// <summary>
    /// 开始停止动作
    /// </summary>
    public void stopSpin()
    {
        play("Stop");
    }

    private void play(string stateName)
    {
        m_spinAnimator.Play(stateName);
    }

    /// <summary>
    /// 选择一个material，并旋转
    /// </summary>
    /// <param name="fileName"></param>
    public void SelectFileName(string fileName)
    {
        // IndexOf returns the first match, so with repeated names the first slot holding that name
        // is chosen.
        if (m_curfiles == null)
            return;
        int index = m_curfiles.IndexOf(fileName);
        if (index == -1)
        {
            NKDebugTool.LogError("SelectFileName not found file: " + fileName);
            return;
        }
        // Each slot is 360 / reelMeshCount degrees apart, so index 2 rotates the ring by -2 steps,
        // undoing the +2-step placement from LoadingReel.
        float rotatez = index * (-360f / Constants.reelMeshCount);
        meshGameObj.transform.localRotation = Quaternion.Euler(0, 180, rotatez);
    }


    public void SetStartIndex(int index = 1)
    {

        // Same rotation as SelectFileName, but by slot index; the default of 1 turns the ring one
        // step.
        float rotatez = index* (-360f / Constants.reelMeshCount);
        meshGameObj.transform.localRotation = Quaternion.Euler(0, 180, rotatez);
    }

    /// <summary>
    /// True while UpdateReel runs, so others can poll whether a partial reload has finished.
    /// </summary>
    public bool isUpdateReelMeshing = false;

    /// <summary>
    /// Exits silently if there are no symbols or no scroll material can be found.
    /// </summary>
    public void SetMaterials(bool isScroll = false)
    {
        if (m_ScrollMaterial == null)
        { 
            m_ScrollMaterial = LaBaStateManager.Instance.GetScrollMaterial();
        }
        if (symbols == null || symbols.Count <= 0 || m_ScrollMaterial == null)
        {
            return;
        }
        // The normal material is read from the first symbol only once, then reused for every
        // symbol when isScroll is false.
        if (m_curMaterial == null)
        {
            var symbolMaterial = symbols[0].GetComponent<MeshRenderer>();
            if (symbolMaterial == null)
            {
                symbolMaterial = symbols[0].GetComponentInChildren<MeshRenderer>();
            }
            //防止reel资源更新设置了新资源
            if (symbolMaterial == null)
            {
                NKDebugTool.LogError("mesh is null,art error");
                return;
            }
            m_curMaterial = symbolMaterial.sharedMaterial;
        }
        // Symbols without a MeshRenderer on themselves or a child are skipped.
        for (int i = 0; i < symbols.Count; i++)
        {
            var symbolMaterial = symbols[i].GetComponent<MeshRenderer>();
            if (symbolMaterial == null)
                symbolMaterial = symbols[i].GetComponentInChildren<MeshRenderer>();
            if (symbolMaterial == null)
                continue;
            if (isScroll)
            {
                symbolMaterial.material = m_ScrollMaterial;
            }
            else
            {
                symbolMaterial.material = m_curMaterial;
            }

        }
    }

    /// <summary>
    /// 设置转盘旋转速度
    /// </summary>
    /// <param name="speed"></param>
    public void setSpeed(float speed)
    {
        // Animator.speed scales playback of the current spin state; 0 freezes it.
        m_spinAnimator.speed = speed;
    }

    public void setTexture(List<string> fileNames)
    {

    }


    public void setTexture(int slotIndex, string filename)
    {

    }

    #region 替代一段长时间转速的方法，转动该转轮系统开启一个loading界面遮挡，告知一小段转速即可
    public void startBreak()
    {
        if (m_breakAnimator == null)
            return;
        // "Start" and "Ready" are trigger parameters on the break Animator.
        m_breakAnimator.SetTrigger("Start");
    }

    public void stopBreak()
    {
        if (m_breakAnimator == null)
            return;
        m_breakAnimator.SetTrigger("Ready");
    }
    #endregion

    /// <summary>
    /// 初始化2d转轮
    /// </summary>
    /// <param name="fileNames"></param>
    public void LoadingReel(List<string> fileNames, bool islimite = false)
    {
        // Starting a new full load stops the previous one so two loads cannot fill symbols at
        // once.
        if (m_LoadingCor != null)
        {
            StopCoroutine(m_LoadingCor);
            m_LoadingCor = null;
        }
        m_LoadingCor = StartCoroutine(LoadingReelMesh(fileNames, islimite));
    }

    /// <summary>
    /// reelCount ，是每个拉霸球的数量
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadingReelMesh(List<string> fileNames, bool islimite = false)
    {
        // An empty or null list leaves the reel and m_curfiles unchanged.
        if (fileNames == null || fileNames.Count <= 0)
            yield break;

        List<string> files = fileNames;
        // A list of any length other than 9 is expanded to reelMeshCount entries by repeating it.
        if (fileNames.Count != 9)
        {
            files = GetCurFileNamesList(fileNames);
        }
        m_curfiles = files;

        // Every old mesh is destroyed before loading, so the reel is empty until the new meshes
        // arrive.
        for (int i = 0; i < symbols.Count; i++)
        {
            if (symbols[i] != null)
                Destroy(symbols[i]);
        }
        symbols.Clear();
        //2d modle
        for (int i = 0; i < files.Count; i++)
        {
            // Yielding the nested IEnumerator makes Unity wait for each slot's async load before
            // starting the next, so slots fill in order.
            yield return LoadingReel(files[i], i, islimite);
        }
    }

    /// <summary>
    /// Sets the flag before the coroutine starts, so it reads true even before the first frame of
    /// the reload.
    /// </summary>
    public void UpdateReelMesh(List<string> fileNames, bool islimite = false)
    {
        isUpdateReelMeshing = true;
        if (m_UpdateReelMesh != null)
        {
            StopCoroutine(m_UpdateReelMesh);
            m_UpdateReelMesh = null;
        }
        m_UpdateReelMesh = StartCoroutine(UpdateReel(fileNames, islimite));
    }

    IEnumerator UpdateReel(List<string> fileNames, bool islimite = false)
    {
        // Needs a complete earlier load; otherwise only the flag is cleared.
        if (fileNames == null || fileNames.Count <= 0 || m_curfiles == null || m_curfiles.Count < 9)
        {
            isUpdateReelMeshing = false;
            yield break;
        }

        List<string> files = fileNames;
        if (fileNames.Count != 9)
        {
            files = GetCurFileNamesList(fileNames);           
        }

        //2d modle
        for (int i = 0; i < files.Count; i++)
        {
            // Slots whose names are unchanged keep their existing mesh.
            if (m_curfiles[i].Equals(files[i]))
                continue;
            yield return LoadingReel(files[i], i, islimite);
        }
        // Waits one more frame before recording the new names and switching every symbol to the
        // scroll material.
        yield return null;

        m_curfiles = files;
        SetMaterials(true);
        isUpdateReelMeshing = false;
    }
    /// <summary>
    /// 载入一个新资源
    /// </summary>
    /// <param name="resName">2d的名字</param>
    /// <param name="index">转球的编号</param>
    /// <returns></returns>
    IEnumerator LoadingReel(string resName, int index, bool islimite = false)
    {
        // Assets come only from the reels bundle held by LaBaStateManager; without it the slot is
        // left unchanged.
        string assetName = GamePathUtility.GetAssetName(resName);

        GameObject meshObj = null;
        AssetBundle assetBundle = LaBaStateManager.Instance.GetReelsAssetBundle();
        if (null != assetBundle)
        {
            AssetBundleRequest abr = assetBundle.LoadAssetAsync(assetName, typeof(Object));
            while (!abr.isDone)
            {
                yield return null;
            }
            if (null == abr)
                yield break;
            if (abr.asset != null)
                meshObj = Instantiate(abr.asset) as GameObject;
            // If the named asset fails to instantiate, the bundle's main asset is used instead; if
            // that fails too, only an error is logged.
            if (null == meshObj)
            {
                if (assetBundle.mainAsset != null)
                    meshObj = Instantiate(assetBundle.mainAsset) as GameObject;
                if (null == meshObj)
                {
                    NKDebugTool.LogError("assetBundle Not fond :" + resName);
                }
            }
        }
        else
        {
            NKDebugTool.LogError("load the Res failed, url= Equip/laba_model.unity3d");            
            yield break;
        }

        if (meshObj != null)
        {
            Vector3 originScale = meshObj.transform.localScale;
            // Parented under meshGameObj so that rotating meshGameObj turns every symbol together.
            meshObj.transform.parent = meshGameObj.transform;
            meshObj.transform.localPosition = Vector3.zero;
            //only limite
            if (islimite)
            {
                // The islimite path uses a fixed scale instead of the asset's own scale.
                meshObj.transform.localScale = new Vector3(63.08f, 63.08f, 260f);
            }
            else
            {
                meshObj.transform.localScale = originScale;
            }

            //机器球的个数

            float rotatez = index * (360f / Constants.reelMeshCount) - 180;
            // Slot index i sits at i steps of 360 / reelMeshCount minus 180 degrees, e.g. slot 0
            // at -180.
            meshObj.transform.localRotation = Quaternion.Euler(0, 0, rotatez);

            //销毁原先的球
            if (symbols.Count > index)
            {
                // An existing mesh in this slot is removed and destroyed before the new one takes
                // its place.
                var goTemp = symbols[index];
                symbols.RemoveAt(index);
                Destroy(goTemp);
            }

            // Inserted at its index while later slots exist; otherwise appended, which during a
            // sequential full load also lands at that index.
            if (symbols.Count > 0 && symbols.Count > index)
                symbols.Insert(index, meshObj);
            else
                symbols.Add(meshObj);
        }
        yield break;
    }

    #region 私有方法
    /// <summary>
    /// 计算出当前的转盘实际列表
    /// </summary>
    /// <returns></returns>
    List<string> GetCurFileNamesList(List<string> fileNames)
    {
        // For reelMeshCount 9, ["a","b","c"] becomes a,b,c,a,b,c,a,b,c through the modulo wrap.
        List<string> files = new List<string>();
        if (fileNames == null || fileNames.Count <= 0)
            return files;

        for (int i = 0; i < Constants.reelMeshCount; i++)
        {
            files.Add(fileNames[i % fileNames.Count]);
        }

        return files;
    }
    #endregion
}
