using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using ClientDramaTool;

/// <summary>
/// drama lib, some function such as moveview control, audio controll is need to complete by self;
/// </summary>
public class ClientDrama : DramaEnvironment
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public ClientDrama()
    {}

	/// <summary>
	/// Gets the unit.
	/// </summary>
	/// <returns>The unit.</returns>
	/// <param name="unit">Unit.</param>
    public override GameObject GetUnit(string unit)
    {
	   	// Asking for an unknown name adds an empty cache entry for it, and the returned root can
	   	// be null if nothing has been created for that unit yet.
	   	return ClientDramaMgr.Mgr.GetObj(unit);
    }

	/// <summary>
	/// Hides the U.
	/// </summary>
	/// <param name="hideType">Hide type.</param>
    public override void   HideUI(string hideType)
    { 
        // Only "0" disables the UI camera; any other value enables it.
        UISystem.UICameraEnable(hideType != "0");
    }
	
	/// <summary>
	/// Screens the fade in.
	/// </summary>
	/// <param name="timelen">Timelen.</param>
    public override void ScreenFadeIn (float timelen)
    {
        ScreenFadeMgr.Mgr.PlayFadeIn(timelen);
    }
	
	/// <summary>
	/// Screens the fade out.
	/// </summary>
	/// <param name="timelen">Timelen.</param>
    public override void ScreenFadeOut (float timelen)
    {
        ScreenFadeMgr.Mgr.PlayFadeOut(timelen);
    }
	
	/// <summary>
	/// Sets the fade mode.
	/// </summary>
	/// <param name="fadeMode">Fade mode.</param>
    public override void SetFadeMode(int fadeMode)
    {
	   // Modes outside 0 to 4 keep white, the same colour as mode 0.
	   Color c = Color.white;
	   switch(fadeMode)
	   {
		case 0:
			c = Color.white;
			break;
	   	case 1:
			c = Color.black;
			break;
   		case 2:
			c = Color.gray;
			break;
		case 3:
			c = Color.green;
			break;
		case 4:
			c = Color.cyan;
			break;
		}
        ScreenFadeMgr.Mgr.SetColor(c);
    }

	/// <summary>
	/// Units the bubble.
	/// </summary>
	/// <param name="showDelayTime">Show delay time and musicpath.</param>
	/// <param name="actionTime">Action time.</param>
	/// <param name="upActionY">Up action y.</param>
	/// <param name="downActionY">Down action y.</param>
	/// <param name="needShowWords">If set to <c>true</c> need show words.</param>
	/// <param name="showWords">Show words.</param>
	public override void UnitBubble(float showDelayTime ,float actionTime, float upActionY, float downActionY, bool needShowWords, string showWords, string musicPath, bool isLoop)
    {
	    // Without a bubble view the whole call is skipped, including the voice line in musicPath.
	    if(DramaManager.Share.m_UnitBubble != null)
	    {
			// showWords must not be null. The match is case-sensitive, and every "player" is
			// replaced by the role name, including inside longer words.
			if(showWords.Contains("player"))
			{
				showWords = showWords.Replace("player",GameGlobal.Data.RoleName);
			}

       		NKMovieUIData model = new NKMovieUIData();
			model.actionTime = actionTime;
			model.showDelayTime = showDelayTime;
			model.needShowWords = needShowWords;
			model.showWords = showWords;
			model.upActionY = upActionY;
			model.downActionY = downActionY;
			DramaManager.Share.m_UnitBubble.PlayUnitBubble(model);

			if(!string.IsNullOrEmpty(musicPath))
            {
                GameGlobal.AnnouncerSrc.PlayAudio(musicPath,isLoop,false);
            }
	    }
    }
	
	/// <summary>
	/// Closes the unit bubble.
	/// </summary>
    public override void CloseUnitBubble()
    {
		   if(DramaManager.Share.m_UnitBubble != null)
		   {
               DramaManager.Share.m_UnitBubble.CloseView(0); 
		   }
    }

	/// <summary>
	/// Plays the eye ping pong.
	/// </summary>
	/// <param name="eyeInfo">Eye info.</param>
	public override void PlayEyePingPong(string eyeInfo)
	{
        if(DramaManager.Share.m_UnitBubble != null)     
        {
            DramaManager.Share.m_UnitBubble.PlayEyePingPong(eyeInfo);
        }
	}

	/// <summary>
	/// Closes the movie root.
	/// </summary>
	/// <param name="page">Page.</param>
	public override void CloseMovieRoot(int page)
	{
        if(DramaManager.Share.m_UnitBubble != null)     
        {
            DramaManager.Share.m_UnitBubble.CloseView(page);
        }
	}
	
	/// <summary>
	/// Plays the BGM.
	/// </summary>
	/// <param name="musicPath">Music path.</param>
	/// <param name="isLoop">Is loop.</param>
    public override void PlayBGM(string path, bool isLoop)
    {
        NDKSporeMgr.Instance.PlayBgMusic(path, isLoop, false);
    }

	/// <summary>
	/// Plays the current BGM.
	/// </summary>
	public override void PlayCurBGM()
	{
		NDKSporeMgr.Instance.PlayCurBGMusic ();
	}
	
	/// <summary>
	/// Plays the announcer audio.
	/// </summary>
	/// <param name="audioPath">Audio path.</param>
	/// <param name="isLoop">Is loop.</param>
    public override void PlayAnnouncerAudio(string audioPath, bool isLoop)
    {
        GameGlobal.AnnouncerSrc.PlayAudio(audioPath, isLoop);
    }

	/// <summary>
	/// Stops the announcer audio.
	/// </summary>
    public override void StopAnnouncerAudio()
    {
        GameGlobal.AnnouncerSrc.StopPlay();
    }
	
	/// <summary>
	/// Plays the muti audio.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="isLoop">Is loop.</param>
	/// <param name="fullPath">Full path.</param>
	/// <param name="posX">Position x.</param>
	/// <param name="posY">Position y.</param>
	/// <param name="posZ">Position z.</param>
	/// <param name="maxDistance">Max distance.</param>
    public override void PlayMutiAudio(int type, bool isLoop, string fullPath, float posX, float posY, float posZ, float maxDistance)
    {
        PlayAudioManager.Instance.PlayAudio(type, fullPath, isLoop, new Vector3(posX, posY, posZ), maxDistance);
    }

	/// <summary>
	/// Stops all muti audio.
	/// </summary>
    public override void StopAllMultiAudio()
    {
        AudioSourceManager.Instance.StopAll();
        AudioSourceManager.Instance.ClearAll();
    }

	/// <summary>
	/// Stops the muti audio.
	/// </summary>
	/// <param name="type">Type.</param>
    public override void StopMultiAudio(int type)
    {
        AudioSourceManager.Instance.StopType(type);
    }

	/// <summary>
	/// Sets the show U.
	/// </summary>
	/// <param name="MU">If set to <c>true</c> M.</param>
	/// <param name="HUD">If set to <c>true</c> H.</param>
	/// <param name="GM">If set to <c>true</c> G.</param>
	public override void SetShowUI(bool MU, bool HUD, bool GM)
	{}
	
	
	/// <summary>
	/// Units the creat.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="model">Model.</param>
	/// <param name="pos">Position.</param>
	/// <param name="scale">Scale.</param>
	/// <param name="faceTo">Face to.</param>
    public override void UnitCreat(string unit, string model, Vector3 pos, float scale, float faceTo)
    {
		ClientDramaMgr.Mgr.CreateObj(unit, model, pos, scale, faceTo);
	}

	/// <summary>
	/// Units the destroy.
	/// </summary>
	/// <param name="unit">Unit.</param>
    public override void UnitDestroy(string unit)
    {
		// An unknown name destroys nothing, but low-memory unloading still runs.
		ClientDramaMgr.Mgr.Del2Cache(unit);
	}

	/// <summary>
	/// Units the rotate.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="RotateY">Rotate y.</param>
	/// <param name="speed">Speed.</param>
    public override void UnitRotate(string name, float RotateY, float speed)
    {
        var obj = ClientDramaMgr.Mgr.GetObj(name);
        // The Unity bool check also fails for a destroyed object or a null root, and the rotation
        // is then skipped.
        if (obj)
        {
            // The same DramaRotation is reused on later calls, so each call goes to the one
            // component on that actor.
            var comp = obj.transform.TryGetComponent<DramaRotation>();
            comp.SetRotation(RotateY, speed);
        }
	}

	/// <summary>
	/// Cameras the blur.
	/// </summary>
	/// <param name="sampleDist">Sample dist.</param>
	/// <param name="sampleLength">Sample length.</param>
	/// <param name="isOpen">If set to <c>true</c> is open.</param>
	/// <param name="expland">Expland.</param>
    public override void CameraBlur(float sampleDist, float sampleLength, bool isOpen, string expland)
    {
		if (isOpen)
		{
			// An open request only adds blur on high-usage performance devices and is ignored on
			// others. Closing removes the component on any device.
			if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
			{
                var comp = DramaManager.Share.dramaCamera.TryGetComponent<ImageEffect_RadialBlur>();
				comp.SetParam(sampleDist, sampleLength);
			}
		}
		else
		{
			var temp = DramaManager.Share.dramaCamera.GetComponent<ImageEffect_RadialBlur>();
			if (temp != null)
			{
				// The component is removed rather than disabled, so the next open gets a new one.
				Object.Destroy(temp);
			}
		}
    }
	
	/// <summary>
	/// Mounts the destroy.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="mountPath">Mount path.</param>
	/// <param name="expland">Expland.</param>
    public override void MountDestroy(string unit, string mountPath, string expland)
    {
        ClientDramaMgr.Mgr.MountDestroy(unit, mountPath, expland);
    }

	/// <summary>
	/// Creates the mount object.
	/// </summary>
	/// <param name="res">Res.</param>
	/// <param name="positionInfo">Position info.</param>
	/// <param name="rotationInfo">Rotation info.</param>
	/// <param name="scaleInfo">Scale info.</param>
	/// <param name="parentUnit">Parent unit.</param>
	/// <param name="parentPath">Parent path.</param>
	/// <param name="Occupation">职业用两位数表示十位数表示职业，个位表示性别，优先判断职业，职业相同再筛选性别</param>
    public override void CreateMountObj(string res, string positionInfo, string rotationInfo, string scaleInfo, string parentUnit, string parentPath,int Occupation)
    {
        // Nothing is created while no role exists.
        if (GameGlobal.IsRoleExist())
        {
            // Occupation packs two digits: the tens digit is the job and the units digit is the
            // sex. For example, 21 means job 2, sex 1. Both must match the current role, or
            // nothing is attached.
            int job = Occupation / 10;
            int sex = Occupation % 10;
            if(job == GameGlobal.Data.roleData.Occupation && sex == GameGlobal.Data.roleData.RoleSex)
            {
                Vector3 position = DramaTool.getVector3FromStr(positionInfo, ',');
                Vector3 rotation = DramaTool.getVector3FromStr(rotationInfo, ',');
                Vector3 scale = DramaTool.getVector3FromStr(scaleInfo, ',');
                ClientDramaMgr.Mgr.CreateMountObj(res, position, rotation, scale, parentUnit, parentPath);
            }
        }
	}

	/// <summary>
	/// Cameras the follow target.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="offsetInfo">Offset info.</param>
	/// <param name="isOpen">If set to <c>true</c> is open.</param>
    public override void CameraFollowTarget(string unit, string offsetInfo, bool isOpen)
    {
        // The offset is parsed even when closing, where the result is not used.
        Vector3 offset = DramaTool.getVector3FromStr(offsetInfo, ',');
        if (isOpen)
        {
            // SetFollow disables the camera's DramaUnit. Destroying this component re-enables it
            // in OnDestroy.
            var comp = DramaManager.Share.dramaCamera.TryGetComponent<DramaFollowTarget>();
            comp.SetFollow(unit, offset);
        }
        else
        {
            var temp = DramaManager.Share.dramaCamera.GetComponent<DramaFollowTarget>();
            if (temp != null)
            {
                Object.Destroy(temp);
            }
        }
	}

	/// <summary>
	/// Opens the fog effect.
	/// </summary>
	/// <param name="fogDensity">Fog density.</param>
	/// <param name="noiseAmount">Noise amount.</param>
	/// <param name="fogXSpeed">Fog XS peed.</param>
	/// <param name="fogYSpeed">Fog YS peed.</param>
	/// <param name="color">Color.</param>
	/// <param name="isOpen">If set to <c>true</c> is open.</param>
    public override void OpenFogEffect(float fogDensity, float noiseAmount, float fogXSpeed, float fogYSpeed, string colorStr, bool isOpen)
    {
        if (isOpen)
        {
            // colorStr is read as base-16 into a uint. Non-hex text throws FormatException, and a
            // value past 32 bits throws OverflowException.
            uint confStrVal = System.Convert.ToUInt32(colorStr, 16);
            Color color = NKColor.ParseArgb(confStrVal);
            var comp = DramaManager.Share.dramaCamera.TryGetComponent<FogWithNoise>();
			if (comp != null)
		    {
                comp.enabled = true;
                comp.SetParam(fogDensity, noiseAmount, fogXSpeed, fogYSpeed, color);
		    }
        }
        else
		{
            // Closing also goes through TryGetComponent, so it adds a FogWithNoise if none exists.
            // Unlike blur and follow, fog is only disabled, never removed.
            var comp = DramaManager.Share.dramaCamera.TryGetComponent<FogWithNoise>();
			if (comp != null)
		    {
                comp.enabled = false;
		    }
		}
    }

    /// <summary>
    /// Creates the effect.
    /// </summary>
    /// <param name="res">资源路径.</param>
    /// <param name="position">位置.</param>
    /// <param name="rotation">方向.</param>
    /// <param name="scale">放大系数.</param>
    /// <param name="parentUnit">挂载的UNIT.</param>
    /// <param name="parentPath">挂载的节点PATH.</param>
    /// <param name="occupation">职业用两位数表示十位数表示职业，个位表示性别，优先判断职业，职业相同再筛选性别</param>
    /// <param name="delayShow">播放的延迟.</param>
    public override void CreateEffect(string res, string position, string rotation, string scale, string parentUnit,string parentPath,int occupation, float delayShow)
    {
        if (GameGlobal.IsRoleExist())
        {
            // Same two-digit job and sex rule as CreateMountObj: e.g. 21 means job 2, sex 1.
            int job = occupation / 10;
            int sex = occupation % 10;
            if(job == GameGlobal.Data.roleData.Occupation && sex == GameGlobal.Data.roleData.RoleSex)
            {
                Vector3 pos = DramaTool.getVector3FromStr(position, ',');
                Vector3 rot = DramaTool.getVector3FromStr(rotation, ',');
                Vector3 sca = DramaTool.getVector3FromStr(scale, ',');
                ClientDramaMgr.Mgr.CreateEffect(res, pos, rot, sca, parentUnit, parentPath, delayShow);
            }
        }
    }
}
