/*
 * Makes agent types, properties and methods callable from behavior trees by filling behaviac's
 * meta tables at load time. Load builds three AgentMeta objects, stores each in
 * AgentMeta._AgentMetas_ under a numeric key, and registers wrappers on each one under numeric
 * ids. The first meta holds only the static log and list helpers. The second holds DramaAgent
 * members and the third holds CameraAgent members, and their wrappers cast the running agent and
 * forward the arguments. The nested classes wrap the static list helpers: their Load parses
 * parameter strings once, and their Run evaluates them against the current agent on every call.
 */
namespace behaviac
{
    /// <summary>
    /// Gives BehaviorLoader its Load and UnLoad overrides. All of the state it touches lives in the
    /// static registries of AgentMeta, ComparerRegister and Agent, not in this object.
    /// </summary>
    public class BehaviorLoaderImplement : BehaviorLoader
    {
        public BehaviorLoaderImplement() {
        }
        
        
        /// <summary>
        /// Sets the total signature first, then fills the three metas, and only then registers type
        /// names, comparers and the camera instance name. It returns true on every path that
        /// finishes without an exception.
        /// </summary>
        public override bool Load() {
            AgentMeta.TotalSignature = 1829683601u;
            // The number passed to the constructor differs from the key used in _AgentMetas_ on
            // the next line; both numbers are used exactly as written.
            AgentMeta meta = new AgentMeta(24743406u);
            AgentMeta._AgentMetas_[2436498804u] = meta;
            // LogMessage is static, so it is wrapped in a function pointer with no cast of self.
            // The same id is registered again in the other two metas, so each table resolves it.
            meta.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(new CAgentStaticMethodVoid<string>.FunctionPointer(behaviac.Agent.LogMessage)));
            // The five list helpers are registered in all three metas under the same ids. Each
            // registration creates its own wrapper object, whose parameters are filled in later by
            // Load(instance, paramStrs).
            meta.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
            meta.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
            meta.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
            meta.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
            meta.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
            // Reusing the meta variable is harmless because the previous meta is already stored in
            // _AgentMetas_. Every delegate registered from here on casts self to DramaAgent, so
            // running one on an agent of another type throws InvalidCastException at the cast.
            meta = new AgentMeta(2544007419u);
            AgentMeta._AgentMetas_[658755684u] = meta;
            // Each property entry carries its name plus a setter and a getter delegate. playerName
            // is read and written directly on the agent.
            meta.RegisterMemberProperty(451637259u, new CMemberProperty<string>("playerName",
                delegate(Agent self, string value) { ((DramaAgent)self).playerName = value; },
                delegate(Agent self) { return ((DramaAgent)self).playerName; }));
            // playerProf is exposed as object and goes through the agent's _set_playerProf and
            // _get_playerProf methods rather than a direct field access.
            meta.RegisterMemberProperty(2940085812u, new CMemberProperty<object>("playerProf",
                delegate(Agent self, object value) { ((DramaAgent)self)._set_playerProf(value); },
                delegate(Agent self) { return ((DramaAgent)self)._get_playerProf(); }));
            meta.RegisterMemberProperty(3882851047u, new CMemberProperty<object>("playerSex",
                delegate(Agent self, object value) { ((DramaAgent)self)._set_playerSex(value); },
                delegate(Agent self) { return ((DramaAgent)self)._get_playerSex(); }));
            meta.RegisterMethod(1409062056u, new CAgentMethodVoid(
                delegate(Agent self) { ((DramaAgent)self).CloseUnitBubble(); }));
            // The generic type arguments must list the delegate's parameter types in the same
            // order. Here there are eight, ending with an int and a float, and they are forwarded
            // unchanged to CreateEffect.
            meta.RegisterMethod(3359605924u, new CAgentMethodVoid<string, string, string, string, string, string, int, float>(
                delegate(Agent self, string res, string position, string rotation, string scale, string parentUnit, string parentPath, int occupation, float delayShow) { ((DramaAgent)self).CreateEffect(res, position, rotation, scale, parentUnit, parentPath, occupation, delayShow); }));
            meta.RegisterMethod(4167642771u, new CAgentMethodVoid<string>(
                delegate(Agent self, string hideType) { ((DramaAgent)self).HideUI(hideType); }));
            // This is the same static LogMessage wrapper and id as in the first meta, so
            // DramaAgent trees can call it through their own table.
            meta.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(new CAgentStaticMethodVoid<string>.FunctionPointer(behaviac.Agent.LogMessage)));
            meta.RegisterMethod(1034229418u, new CAgentMethodVoid<string, bool>(
                delegate(Agent self, string audioPath, bool isLoop) { ((DramaAgent)self).PlayAnnouncerAudio(audioPath, isLoop); }));
            meta.RegisterMethod(737936536u, new CAgentMethodVoid<string, bool>(
                delegate(Agent self, string path, bool isLoop) { ((DramaAgent)self).PlayBGM(path, isLoop); }));
            meta.RegisterMethod(2479815433u, new CAgentMethodVoid(
                delegate(Agent self) { ((DramaAgent)self).PlayCurBGM(); }));
            // There are seven arguments in total: the type int and the loop flag, then the path,
            // then the three position floats and the maximum distance, all passed straight
            // through.
            meta.RegisterMethod(3598373791u, new CAgentMethodVoid<int, bool, string, float, float, float, float>(
                delegate(Agent self, int type, bool isLoop, string fullPath, float posX, float posY, float posZ, float maxDistance) { ((DramaAgent)self).PlayMutiAudio(type, isLoop, fullPath, posX, posY, posZ, maxDistance); }));
            meta.RegisterMethod(1505253204u, new CAgentMethodVoid<bool, bool, bool>(
                delegate(Agent self, bool MU, bool HUD, bool GM) { ((DramaAgent)self).SetShowUI(MU, HUD, GM); }));
            meta.RegisterMethod(4017953121u, new CAgentMethodVoid<float>(
                delegate(Agent self, float timeScale) { ((DramaAgent)self).SetTimeScale(timeScale); }));
            meta.RegisterMethod(719242081u, new CAgentMethodVoid(
                delegate(Agent self) { ((DramaAgent)self).StopAllMultiAudio(); }));
            meta.RegisterMethod(996054111u, new CAgentMethodVoid(
                delegate(Agent self) { ((DramaAgent)self).StopAnnouncerAudio(); }));
            meta.RegisterMethod(3417588392u, new CAgentMethodVoid<int>(
                delegate(Agent self, int type) { ((DramaAgent)self).StopMultiAudio(type); }));
            meta.RegisterMethod(3377529884u, new CAgentMethodVoid<float, float, float, float, bool, string, string, bool>(
                delegate(Agent self, float showDelayTime, float actionTime, float upActionY, float downActionY, bool needShowWords, string showWords, string musicPath, bool isLoop) { ((DramaAgent)self).UnitBubble(showDelayTime, actionTime, upActionY, downActionY, needShowWords, showWords, musicPath, isLoop); }));
            meta.RegisterMethod(2111219206u, new CAgentMethodVoid<string, string, float, float, float, float, float>(
                delegate(Agent self, string unit, string model, float x, float y, float z, float scale, float faceTo) { ((DramaAgent)self).UnitCreat(unit, model, x, y, z, scale, faceTo); }));
            meta.RegisterMethod(3166862809u, new CAgentMethodVoid<string>(
                delegate(Agent self, string unit) { ((DramaAgent)self).UnitDestroy(unit); }));
            meta.RegisterMethod(1382620700u, new CAgentMethodVoid<string, float, float, float, float, float, float>(
                delegate(Agent self, string unit, float x, float y, float z, float timelen, float t, float height) { ((DramaAgent)self).UnitJumpTo(unit, x, y, z, timelen, t, height); }));
            meta.RegisterMethod(4022625183u, new CAgentMethodVoid<string, float, float, float, float, float>(
                delegate(Agent self, string unit, float x, float y, float z, float timelen, float t) { ((DramaAgent)self).UnitMove(unit, x, y, z, timelen, t); }));
            // The position list is handed over as the same list object; the way its floats are
            // grouped is decided by UnitMovePath, not here.
            meta.RegisterMethod(1275203660u, new CAgentMethodVoid<string, System.Collections.Generic.List<float>, float, float, bool>(
                delegate(Agent self, string unit, System.Collections.Generic.List<float> position, float timelen, float t, bool addFirstPoint) { ((DramaAgent)self).UnitMovePath(unit, position, timelen, t, addFirstPoint); }));
            meta.RegisterMethod(621131819u, new CAgentMethodVoid<string, string, float>(
                delegate(Agent self, string unit, string animName, float animTime) { ((DramaAgent)self).UnitPlayAnim(unit, animName, animTime); }));
            meta.RegisterMethod(3823273515u, new CAgentMethodVoid<string, float, float>(
                delegate(Agent self, string name, float RotateY, float Speed) { ((DramaAgent)self).UnitRotate(name, RotateY, Speed); }));
            // The list helpers are registered again so that lookups through this meta also find
            // them.
            meta.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
            meta.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
            meta.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
            meta.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
            meta.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
            // This uses the same six string parameters as CreateEffect, but with a trailing int
            // and no delay float.
            meta.RegisterMethod(2010203514u, new CAgentMethodVoid<string, string, string, string, string, string, int>(
                delegate(Agent self, string res, string position, string rotation, string scale, string parentUnit, string parentPath, int Occupation) { ((DramaAgent)self).CreateMountObj(res, position, rotation, scale, parentUnit, parentPath, Occupation); }));
            meta.RegisterMethod(68566710u, new CAgentMethodVoid<int>(
                delegate(Agent self, int page) { ((DramaAgent)self).CloseMovieRoot(page); }));
            meta.RegisterMethod(2494205985u, new CAgentMethodVoid<float, float, bool, string>(
                delegate(Agent self, float sampleDist, float sampleLength, bool isOpen, string expland) { ((DramaAgent)self).CameraBlur(sampleDist, sampleLength, isOpen, expland); }));
            meta.RegisterMethod(1035149265u, new CAgentMethodVoid<string, string, string>(
                delegate(Agent self, string unit, string mountPath, string expland) { ((DramaAgent)self).MountDestroy(unit, mountPath, expland); }));
            meta.RegisterMethod(982923169u, new CAgentMethodVoid<string>(
                delegate(Agent self, string eyeInfo) { ((DramaAgent)self).PlayEyePingPong(eyeInfo); }));
            // Third meta. Every delegate registered from here on casts self to CameraAgent.
            meta = new AgentMeta(478464399u);
            AgentMeta._AgentMetas_[3740432650u] = meta;
            meta.RegisterMethod(241879084u, new CAgentMethodVoid<bool>(
                delegate(Agent self, bool value) { ((CameraAgent)self).EnableCamera(value); }));
            meta.RegisterMethod(2348564434u, new CAgentMethodVoid<float>(
                delegate(Agent self, float timelen) { ((CameraAgent)self).FadeIn(timelen); }));
            meta.RegisterMethod(3726889565u, new CAgentMethodVoid<float>(
                delegate(Agent self, float timelen) { ((CameraAgent)self).FadeOut(timelen); }));
            meta.RegisterMethod(1424140835u, new CAgentMethodVoid<string, bool>(
                delegate(Agent self, string unit, bool isFollow) { ((CameraAgent)self).LockTarget(unit, isFollow); }));
            meta.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(new CAgentStaticMethodVoid<string>.FunctionPointer(behaviac.Agent.LogMessage)));
            meta.RegisterMethod(1018686637u, new CAgentMethodVoid<string, float>(
                delegate(Agent self, string unit, float timeLen) { ((CameraAgent)self).LookAt(unit, timeLen); }));
            meta.RegisterMethod(3199140962u, new CAgentMethodVoid<float, float, float, float>(
                delegate(Agent self, float x, float y, float z, float timelen) { ((CameraAgent)self).LookAtPoint(x, y, z, timelen); }));
            // Move receives two lists, the float positions and the string list VspeedWithIndex,
            // together with a duration, t and the add-first-point flag.
            meta.RegisterMethod(3042982998u, new CAgentMethodVoid<System.Collections.Generic.List<float>, float, float, bool, System.Collections.Generic.List<string>>(
                delegate(Agent self, System.Collections.Generic.List<float> position, float timelen, float t, bool addFirstPoint, System.Collections.Generic.List<string> VspeedWithIndex) { ((CameraAgent)self).Move(position, timelen, t, addFirstPoint, VspeedWithIndex); }));
            meta.RegisterMethod(1459161566u, new CAgentMethodVoid<float, float, float, float, string, bool>(
                delegate(Agent self, float Density, float Amount, float XSpeed, float YSpeed, string colorStr, bool isOpen) { ((CameraAgent)self).OpenFogEffect(Density, Amount, XSpeed, YSpeed, colorStr, isOpen); }));
            meta.RegisterMethod(2219302008u, new CAgentMethodVoid<int>(
                delegate(Agent self, int mode) { ((CameraAgent)self).SetFadeMode(mode); }));
            meta.RegisterMethod(3265120067u, new CAgentMethodVoid<float, float, float>(
                delegate(Agent self, float range, float timelen, float rate) { ((CameraAgent)self).Shake(range, timelen, rate); }));
            // The list helpers are registered a third time, now for the camera meta.
            meta.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
            meta.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
            meta.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
            meta.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
            meta.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
            meta.RegisterMethod(1789436290u, new CAgentMethodVoid<string, string, bool>(
                delegate(Agent self, string unit, string offsetInfo, bool isOpen) { ((CameraAgent)self).CameraFollowTarget(unit, offsetInfo, isOpen); }));
            // Type names are registered only after all metas are filled. Profession and Sex are
            // registered as types, and each is also given a value comparer.
            AgentMeta.Register<Agent>("behaviac.Agent");
            AgentMeta.Register<DramaAgent>("DramaAgent");
            AgentMeta.Register<CameraAgent>("CameraAgent");
            AgentMeta.Register<Profession>("Profession");
            // This pairs Profession with CompareValue_Profession, so comparisons on that type go
            // through the comparer class.
            ComparerRegister.RegisterType<Profession, CompareValue_Profession>();
            AgentMeta.Register<Sex>("Sex");
            ComparerRegister.RegisterType<Sex, CompareValue_Sex>();
            // Binds the instance name "CurrentCamera" to the CameraAgent type, so trees can refer
            // to that name.
            Agent.RegisterInstanceName<CameraAgent>("CurrentCamera");
            return true;
        }
        
        /// <summary>
        /// Unregisters the same five type names and the same instance name that Load registered,
        /// using the same strings. It returns true whenever no exception is thrown.
        /// </summary>
        public override bool UnLoad() {
            AgentMeta.UnRegister<Agent>("behaviac.Agent");
            AgentMeta.UnRegister<DramaAgent>("DramaAgent");
            AgentMeta.UnRegister<CameraAgent>("CameraAgent");
            AgentMeta.UnRegister<Profession>("Profession");
            AgentMeta.UnRegister<Sex>("Sex");
            Agent.UnRegisterInstanceName<CameraAgent>("CurrentCamera");
            return true;
        }
        /// <summary>
        /// Wrapper for Agent.VectorAdd. It has no return value, so it derives from
        /// CAgentMethodVoidBase.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorAdd : CAgentMethodVoidBase
        {
            /// <summary>
            /// This holds the list argument as a parsed instance member, which is evaluated against
            /// the agent each time Run is called.
            /// </summary>
            private IInstanceMember _param0;
            /// <summary>
            /// This holds the element to add, parsed as object so that any element type is
            /// accepted.
            /// </summary>
            private IInstanceMember _param1;
            public CMethod_behaviac_Agent_VectorAdd()
            {
            }
            /// <summary>
            /// The copy constructor passes rhs to the base constructor and assigns no field of this
            /// class itself.
            /// </summary>
            public CMethod_behaviac_Agent_VectorAdd(CMethod_behaviac_Agent_VectorAdd rhs) : 
                    base(rhs)
            {
            }
            /// <summary>
            /// Clone relies on the copy constructor, so the result is whatever that constructor and
            /// the base class copy over.
            /// </summary>
            public override IMethod Clone()
            {
                return new CMethod_behaviac_Agent_VectorAdd(this);
            }
            /// <summary>
            /// Load must run before Run; until then both parameter fields are null and Run would
            /// throw NullReferenceException.
            /// </summary>
            public override void Load(string instance, string[] paramStrs)
            {
                this._instance = instance;
                // paramStrs needs at least two entries. Index 0 is parsed as an IList and index 1
                // as object; a shorter array throws IndexOutOfRangeException here.
                this._param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                this._param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            public override void Run(Agent self)
            {
                // Both members are evaluated against self at call time, so the same wrapper can
                // act on a different list for each agent. The first value is cast to IList, and a
                // value of another type throws InvalidCastException.
                behaviac.Agent.VectorAdd(((System.Collections.IList)(this._param0.GetValueObject(self))), this._param1.GetValueObject(self));
            }
        }
        
        /// <summary>
        /// Wrapper for Agent.VectorClear. It takes a single list parameter and has no result.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorClear : CAgentMethodVoidBase
        {
            private IInstanceMember _param0;
            public CMethod_behaviac_Agent_VectorClear()
            {
            }
            public CMethod_behaviac_Agent_VectorClear(CMethod_behaviac_Agent_VectorClear rhs) : 
                    base(rhs)
            {
            }
            public override IMethod Clone()
            {
                return new CMethod_behaviac_Agent_VectorClear(this);
            }
            public override void Load(string instance, string[] paramStrs)
            {
                this._instance = instance;
                // Only paramStrs[0] is read, so an array with one entry is enough.
                this._param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
            }
            public override void Run(Agent self)
            {
                // The list is evaluated against self and then passed to VectorClear.
                behaviac.Agent.VectorClear(((System.Collections.IList)(this._param0.GetValueObject(self))));
            }
        }
        
        /// <summary>
        /// Wrapper for Agent.VectorContains. It derives from CAgentMethodBase&lt;bool&gt;, so the
        /// answer is kept in the inherited _returnValue rather than returned from Run.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorContains : CAgentMethodBase<bool>
        {
            private IInstanceMember _param0;
            private IInstanceMember _param1;
            public CMethod_behaviac_Agent_VectorContains()
            {
            }
            public CMethod_behaviac_Agent_VectorContains(CMethod_behaviac_Agent_VectorContains rhs) : 
                    base(rhs)
            {
            }
            public override IMethod Clone()
            {
                return new CMethod_behaviac_Agent_VectorContains(this);
            }
            public override void Load(string instance, string[] paramStrs)
            {
                this._instance = instance;
                // The strings are parsed in the same order as in the VectorAdd wrapper: the list
                // at index 0 and the element at index 1.
                this._param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                this._param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            public override void Run(Agent self)
            {
                // Each Run overwrites _returnValue.value. The caller reads that field after Run,
                // and it holds the result of the most recent call.
                this._returnValue.value = behaviac.Agent.VectorContains(((System.Collections.IList)(this._param0.GetValueObject(self))), this._param1.GetValueObject(self));
            }
        }
        
        /// <summary>
        /// Wrapper for Agent.VectorLength. Its int result is stored in _returnValue in the same way
        /// as the bool from VectorContains.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorLength : CAgentMethodBase<int>
        {
            private IInstanceMember _param0;
            public CMethod_behaviac_Agent_VectorLength()
            {
            }
            public CMethod_behaviac_Agent_VectorLength(CMethod_behaviac_Agent_VectorLength rhs) : 
                    base(rhs)
            {
            }
            public override IMethod Clone()
            {
                return new CMethod_behaviac_Agent_VectorLength(this);
            }
            public override void Load(string instance, string[] paramStrs)
            {
                this._instance = instance;
                this._param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
            }
            public override void Run(Agent self)
            {
                // The length is computed from the list as evaluated for this agent at this call.
                // If one list has three elements, value becomes 3.
                this._returnValue.value = behaviac.Agent.VectorLength(((System.Collections.IList)(this._param0.GetValueObject(self))));
            }
        }
        
        /// <summary>
        /// Wrapper for Agent.VectorRemove. It has the same two-parameter layout as the VectorAdd
        /// wrapper and no result.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorRemove : CAgentMethodVoidBase
        {
            private IInstanceMember _param0;
            private IInstanceMember _param1;
            public CMethod_behaviac_Agent_VectorRemove()
            {
            }
            public CMethod_behaviac_Agent_VectorRemove(CMethod_behaviac_Agent_VectorRemove rhs) : 
                    base(rhs)
            {
            }
            public override IMethod Clone()
            {
                return new CMethod_behaviac_Agent_VectorRemove(this);
            }
            public override void Load(string instance, string[] paramStrs)
            {
                this._instance = instance;
                this._param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                this._param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            public override void Run(Agent self)
            {
                // The list and the element are both evaluated against self before the static
                // helper is called, in the same order that Load parsed them.
                behaviac.Agent.VectorRemove(((System.Collections.IList)(this._param0.GetValueObject(self))), this._param1.GetValueObject(self));
            }
        }
    }
}
