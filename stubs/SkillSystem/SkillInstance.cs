// Stand-in for the SkillSystem library: one running copy of a skill script.
// Script: skill(id) { section(ms) { triggers }; ... onmessage("msg") { triggers }; oninterrupt { ... }; onstop { ... }; }
// Sections run one after another for their length; their triggers run each tick in start-time order until they return false.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ScriptableData;

namespace SkillSystem
{
    public sealed class SkillInstance
    {
        private sealed class TrigerList
        {
            public long Duration; // microseconds, sections only
            public List<ISkillTriger> Trigers = new List<ISkillTriger>();

            public TrigerList Clone()
            {
                TrigerList list = new TrigerList();
                list.Duration = Duration;
                foreach (ISkillTriger triger in Trigers)
                    list.Trigers.Add(triger.Clone());
                return list;
            }
        }

        private sealed class RunningList
        {
            public List<ISkillTriger> Trigers;
            public long Time; // microseconds
        }

        private List<TrigerList> m_Sections = new List<TrigerList>();
        private Dictionary<string, TrigerList> m_MessageHandlers = new Dictionary<string, TrigerList>();
        private TrigerList m_OnInterrupt = new TrigerList();
        private TrigerList m_OnStop = new TrigerList();

        private int m_CurSection = -1;
        private int m_NextSection = -1;
        private RunningList m_Running;
        private Dictionary<string, RunningList> m_RunningMessages = new Dictionary<string, RunningList>();
        private bool m_IsFinished;
        private TypedDataCollection m_CustomDatas = new TypedDataCollection();

        public int SkillId { get; set; }
        public int TargetId { get; set; }
        public bool IsDamageEnable { get; set; }
        public bool IsRotateEnable { get; set; }
        public bool IsControlMove { get; set; }
        public float EffectScale { get; set; }

        public SkillInstance()
        {
            ResetFlags();
        }

        public TypedDataCollection CustomDatas
        {
            get { return m_CustomDatas; }
        }

        public bool IsFinished
        {
            get { return m_IsFinished; }
        }

        /// <summary>Length of the running section in microseconds (0 when none runs).</summary>
        public long CurSectionDuration
        {
            get { return m_CurSection >= 0 && m_CurSection < m_Sections.Count ? m_Sections[m_CurSection].Duration : 0; }
        }

        /// <summary>Builds the sections and handlers of a `skill(id) { ... }` block.</summary>
        public bool Init(FunctionData skill)
        {
            if (skill == null || skill.GetId() != "skill")
                return false;
            if (skill.Call.GetParamNum() > 0)
                SkillId = int.Parse(skill.Call.GetParamId(0), CultureInfo.InvariantCulture);
            foreach (ISyntaxComponent statement in skill.Statements)
            {
                FunctionData block = statement as FunctionData;
                string id = statement.GetId();
                if (id == "section")
                {
                    TrigerList section = LoadTrigers(block);
                    CallData call = block != null ? block.Call : statement as CallData;
                    if (call.GetParamNum() > 0)
                        section.Duration = long.Parse(call.GetParamId(0), CultureInfo.InvariantCulture) * 1000;
                    m_Sections.Add(section);
                }
                else if (id == "onmessage" && block != null && block.Call.GetParamNum() > 0)
                {
                    m_MessageHandlers[block.Call.GetParamId(0)] = LoadTrigers(block);
                }
                else if (id == "oninterrupt")
                {
                    m_OnInterrupt = LoadTrigers(block);
                }
                else if (id == "onstop")
                {
                    m_OnStop = LoadTrigers(block);
                }
            }
            return true;
        }

        private static TrigerList LoadTrigers(FunctionData block)
        {
            TrigerList list = new TrigerList();
            if (block == null)
                return list;
            List<ISkillTriger> created = new List<ISkillTriger>();
            foreach (ISyntaxComponent statement in block.Statements)
            {
                ISkillTriger triger = SkillTrigerManager.Instance.CreateTriger(statement);
                if (triger != null)
                    created.Add(triger);
            }
            // A stable sort: triggers with the same start time keep their script order.
            list.Trigers = new List<ISkillTriger>(Enumerable.OrderBy(created, t => t.StartTime));
            return list;
        }

        public SkillInstance Clone()
        {
            SkillInstance inst = new SkillInstance();
            inst.SkillId = SkillId;
            foreach (TrigerList section in m_Sections)
                inst.m_Sections.Add(section.Clone());
            foreach (KeyValuePair<string, TrigerList> pair in m_MessageHandlers)
                inst.m_MessageHandlers[pair.Key] = pair.Value.Clone();
            inst.m_OnInterrupt = m_OnInterrupt.Clone();
            inst.m_OnStop = m_OnStop.Clone();
            return inst;
        }

        public void Start(object sender)
        {
            m_IsFinished = false;
            m_RunningMessages.Clear();
            EnterSection(0);
        }

        /// <summary>Advances the skill by delta microseconds.</summary>
        public void Tick(object sender, long delta)
        {
            if (m_IsFinished)
                return;
            if (m_Running != null)
            {
                m_Running.Time += delta;
                Run(m_Running, sender, delta);
                if (m_NextSection >= 0)
                    EnterSection(m_NextSection);
                else if (m_Running != null && m_Running.Time >= CurSectionDuration)
                    EnterSection(m_CurSection + 1);
            }
            foreach (string msg in new List<string>(m_RunningMessages.Keys))
            {
                RunningList handler = m_RunningMessages[msg];
                handler.Time += delta;
                Run(handler, sender, delta);
                if (handler.Trigers.Count == 0)
                    m_RunningMessages.Remove(msg);
            }
            m_IsFinished = m_Running == null && m_RunningMessages.Count == 0;
        }

        private void Run(RunningList list, object sender, long delta)
        {
            for (int i = 0; i < list.Trigers.Count; )
            {
                if (list.Trigers[i].Execute(sender, this, delta / 1000, list.Time / 1000))
                    ++i;
                else
                    list.Trigers.RemoveAt(i);
            }
        }

        private void EnterSection(int index)
        {
            m_NextSection = -1;
            m_CurSection = index;
            if (index < 0 || index >= m_Sections.Count)
            {
                m_Running = null;
                return;
            }
            m_Running = StartList(m_Sections[index]);
        }

        private static RunningList StartList(TrigerList list)
        {
            RunningList running = new RunningList();
            running.Trigers = new List<ISkillTriger>(list.Trigers);
            foreach (ISkillTriger triger in running.Trigers)
                triger.Reset();
            return running;
        }

        /// <summary>Ends the running section; the next one starts on the next tick.</summary>
        public void StopCurSection()
        {
            if (m_Running != null)
                m_NextSection = m_CurSection + 1;
        }

        /// <summary>Jumps to the given section (past the last one ends the sections).</summary>
        public void GotoSection(int index)
        {
            if (m_Running != null)
                m_NextSection = index;
        }

        /// <summary>Starts (or restarts) the script's handler for this message; unknown messages are dropped.</summary>
        public void SendMessage(string msgId)
        {
            TrigerList handler;
            if (msgId != null && m_MessageHandlers.TryGetValue(msgId, out handler))
            {
                m_RunningMessages[msgId] = StartList(handler);
                m_IsFinished = false;
            }
        }

        public void OnInterrupt(object sender, long delta)
        {
            RunOnce(m_OnInterrupt, sender, delta);
        }

        public void OnSkillStop(object sender, long delta)
        {
            RunOnce(m_OnStop, sender, delta);
        }

        /// <summary>Every trigger of the handler runs once as at its own start time, then the skill is over.</summary>
        private void RunOnce(TrigerList list, object sender, long delta)
        {
            foreach (ISkillTriger triger in list.Trigers)
            {
                triger.Reset();
                triger.Execute(sender, this, delta / 1000, triger.StartTime);
            }
            m_Running = null;
            m_RunningMessages.Clear();
            m_IsFinished = true;
        }

        /// <summary>Back to the state before Start, for reuse from a pool.</summary>
        public void Reset()
        {
            foreach (TrigerList list in AllLists())
                foreach (ISkillTriger triger in list.Trigers)
                    triger.Reset();
            m_CustomDatas.Clear();
            ResetFlags();
            m_CurSection = -1;
            m_NextSection = -1;
            m_Running = null;
            m_RunningMessages.Clear();
            m_IsFinished = false;
        }

        private IEnumerable<TrigerList> AllLists()
        {
            foreach (TrigerList section in m_Sections)
                yield return section;
            foreach (TrigerList handler in m_MessageHandlers.Values)
                yield return handler;
            yield return m_OnInterrupt;
            yield return m_OnStop;
        }

        private void ResetFlags()
        {
            IsDamageEnable = true;
            IsRotateEnable = true;
            IsControlMove = false;
            EffectScale = 1.0f;
        }
    }
}
