/*
 * Spaces out damage-text popups so that each appears at least one interval after the previous one.
 * NeedDelayShowExp either lets a popup show now or queues it under a scheduled tick. Update,
 * called repeatedly, shows queued entries whose tick has passed and then drops them.
 */
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;

public class ExpDisplayHelper
{
    private static ExpDisplayHelper _instance;

    public static ExpDisplayHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ExpDisplayHelper();
            }
            return _instance;
        }
    }

    private long proExpShowTime;

    /// <summary>
    /// Measured in the same units as TimeManager.GetCorrectLocalTimeTick.
    /// </summary>
    private long expShowIntervalTime = 200;

    /// <summary>
    /// Holds keys to remove after the foreach, since removing from the dictionary during
    /// enumeration would break the enumerator.
    /// </summary>
    private List<long> buffer = new List<long>();
    private Dictionary<long, ExpDisplayInfo> expBufferPool = new Dictionary<long, ExpDisplayInfo>();

    private struct ExpDisplayInfo
    {
        public string demageText;
        public int multiple;
    }
    
    public bool NeedDelayShowExp(string demageInfo, int multiple)
    {
        var curTime = TimeManager.GetCorrectLocalTimeTick();

        // Slots chain from the last scheduled slot, not from now: with the last slot at 1000 and
        // now at 1150, this popup is queued at 1200, and a call at 1160 would get 1400.
        if (curTime - proExpShowTime <= expShowIntervalTime)
        {
            var key = expShowIntervalTime + proExpShowTime;
            proExpShowTime = key;
            var value = new ExpDisplayInfo() { demageText = demageInfo, multiple = multiple };
            // Keys never collide, because each queued key is larger than the previous
            // proExpShowTime.
            expBufferPool.Add(key, value);
            return true;
        }

        // Returning false tells the caller to show the popup immediately.
        proExpShowTime = curTime;
        return false;
    }

    public void Update()
    {
        if (expBufferPool.Count > 0)
        {
            var curtime = TimeManager.GetCorrectLocalTimeTick();
            
            foreach (var kv in expBufferPool)
            {
                // The comparison is strict, so an entry shows on the first Update after its slot
                // tick.
                if (curtime > kv.Key)
                {
                    GlobalMethod.AsnycAddDemageText(null, 5, kv.Value.demageText, false, kv.Value.multiple);
                    buffer.Add(kv.Key);
                }
            }
            
            if (buffer.Count > 0)
            {
                for (int i = 0; i < buffer.Count; i++)
                {
                    expBufferPool.Remove(buffer[i]);
                }
                
                buffer.Clear();
            }
        }
    }
}
