using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// Holds one instance of each config table. A table is built as the editor built its asset: its rows are read
    /// from the XML file at PathXML and InitConfigData runs outside play mode; then the asset's serialized fields
    /// are loaded into a fresh instance, and InitConfigData runs in play mode when RuntimeInit is set.
    /// </summary>
    public static class DataTableManager
    {
        private static readonly Dictionary<Type, ScriptableObject> tables = new Dictionary<Type, ScriptableObject>();

        /// <summary>
        /// Loads every config table. A table that fails to load is logged and left with what it got.
        /// </summary>
        public static void Init()
        {
            foreach (Type type in typeof(DataTableManager).Assembly.GetTypes())
            {
                if (!type.IsAbstract && !type.ContainsGenericParameters && !tables.ContainsKey(type)
                    && typeof(ScriptableObject).IsAssignableFrom(type) && typeof(IConfigBaseData).IsAssignableFrom(type))
                {
                    Load(type);
                }
            }
        }

        /// <summary>
        /// The loaded table, loading it on first use.
        /// </summary>
        public static T Get<T>() where T : ScriptableObject, IConfigBaseData
        {
            ScriptableObject table;
            return (T)(tables.TryGetValue(typeof(T), out table) ? table : Load(typeof(T)));
        }

        /// <summary>
        /// Frees a table; the next Get loads it again.
        /// </summary>
        public static void UnloadConfig<T>() where T : ScriptableObject, IConfigBaseData
        {
            ScriptableObject table;
            if (tables.TryGetValue(typeof(T), out table))
            {
                tables.Remove(typeof(T));
                UnityEngine.Object.Destroy(table);
            }
        }

        private static ScriptableObject Load(Type type)
        {
            ScriptableObject table = ScriptableObject.CreateInstance(type);
            tables[type] = table;
            string path = ((IConfigBaseData)table).PathXML;
            try
            {
                Type node = type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(INodeData<>)).GetGenericArguments()[0];
                XElement root = GameXmlManager.GetXelement(Application.dataPath + path.Substring("Assets".Length));
                if (root == null)
                {
                    throw new FileNotFoundException("no config file", path);
                }
                typeof(INodeData<>).MakeGenericType(node).GetProperty("NodeList").SetValue(table, Rows(node, root));
                InitConfigData(table, false);
                table = tables[type] = Saved(table);
                if (((IConfigBaseData)table).RuntimeInit)
                {
                    InitConfigData(table, true);
                }
            }
            catch (Exception e)
            {
                NKDebugTool.LogError(string.Format("配置文件解析错误请检查配置文件{0}和脚本：{1}.------>错误信息:{2}", path, type.Name,
                    e is TargetInvocationException ? e.InnerException : e));
            }
            return table;
        }

        /// <summary>
        /// One node per child element of the root, read by the node's own CopyFrom(XElement) when it has one, else
        /// attribute by attribute into the public fields of the same name. ConfigPublicItem tables get the root as one tree.
        /// </summary>
        private static Array Rows(Type node, XElement root)
        {
            if (node == typeof(ConfigPublicItem))
            {
                return new ConfigPublicItem[] { new ConfigPublicItem(root) };
            }
            XElement[] rows = root.Elements().ToArray();
            Array list = Array.CreateInstance(node, rows.Length);
            MethodInfo copyFrom = node.GetMethod("CopyFrom", new Type[] { typeof(XElement) });
            for (int i = 0; i < rows.Length; i++)
            {
                object item = Activator.CreateInstance(node);
                if (copyFrom != null)
                {
                    copyFrom.Invoke(item, new object[] { rows[i] });
                }
                else
                {
                    foreach (XAttribute attribute in rows[i].Attributes())
                    {
                        FieldInfo field = node.GetField(attribute.Name.LocalName);
                        if (field != null)
                        {
                            field.SetValue(item, Parse(attribute.Value, field.FieldType));
                        }
                    }
                }
                list.SetValue(item, i);
            }
            return list;
        }

        /// <summary>
        /// An attribute's text as a field's value; an array's values are separated by "*", as in "1*3".
        /// </summary>
        private static object Parse(string text, Type type)
        {
            if (type.IsArray)
            {
                string[] parts = text.Length == 0 ? new string[0] : text.Split('*');
                Array values = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    values.SetValue(Parse(parts[i], type.GetElementType()), i);
                }
                return values;
            }
            if (text.Length == 0 && type != typeof(string))
            {
                return Activator.CreateInstance(type);
            }
            return type.IsEnum ? System.Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs InitConfigData as the editor (playing false) or the player does.
        /// </summary>
        private static void InitConfigData(ScriptableObject table, bool playing)
        {
            bool was = Application.isPlaying;
            Application.isPlaying = playing;
            try
            {
                ((IConfigBaseData)table).InitConfigData();
            }
            finally
            {
                Application.isPlaying = was;
            }
        }

        /// <summary>
        /// What saving the built asset and loading it keeps: a fresh instance with the fields Unity serializes
        /// (public or [SerializeField], not [NonSerialized], no dictionaries or other generic collections than List);
        /// values of [Serializable] classes, arrays and lists are built anew the same way.
        /// </summary>
        private static ScriptableObject Saved(ScriptableObject built)
        {
            return (ScriptableObject)CopyFields(built, ScriptableObject.CreateInstance(built.GetType()), typeof(ScriptableObject));
        }

        private static object CopyFields(object from, object to, Type stop)
        {
            for (Type type = from.GetType(); type != stop && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && Serialized(field.FieldType))
                    {
                        field.SetValue(to, Copy(field.GetValue(from)));
                    }
                }
            }
            return to;
        }

        private static object Copy(object value)
        {
            Type type = value == null ? null : value.GetType();
            if (type == null || type.IsPrimitive || type.IsEnum || value is string || value is UnityEngine.Object || !type.IsSerializable)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i)), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Copy(item));
                }
                return copy;
            }
            return CopyFields(value, type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type), typeof(object));
        }

        private static bool Serialized(Type type)
        {
            if (type.IsArray)
            {
                return Serialized(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Serialized(type.GetGenericArguments()[0]);
            }
            return !typeof(IDictionary).IsAssignableFrom(type);
        }
    }
}
