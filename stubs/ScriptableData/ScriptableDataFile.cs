// Stand-in for the ScriptableData library: reads a script file into its top-level statements.
// Script text: `name(p1, "p 2", vec(1,2,3)) { statement; ... };`, `//` and `/* */` comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ScriptableData
{
    public class ScriptableDataFile
    {
        private List<ISyntaxComponent> m_ScriptableDatas = new List<ISyntaxComponent>();
        private List<string> m_Tokens;
        private int m_Pos;

        public List<ISyntaxComponent> ScriptableDatas
        {
            get { return m_ScriptableDatas; }
        }

        public bool Load(string file)
        {
            if (!File.Exists(file))
                return false;
            LoadFromString(File.ReadAllText(file, Encoding.UTF8));
            return true;
        }

        /// <summary>The packed form is the script's UTF-8 text, read to the end of the stream.</summary>
        public void ReadDataFromStream(BinaryReader reader)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                reader.BaseStream.CopyTo(ms);
                LoadFromString(Encoding.UTF8.GetString(ms.ToArray()));
            }
        }

        private void LoadFromString(string text)
        {
            m_Tokens = Tokenize(text);
            m_Pos = 0;
            while (m_Pos < m_Tokens.Count)
            {
                if (Peek() == ";")
                {
                    m_Pos++;
                    continue;
                }
                m_ScriptableDatas.Add(ParseStatement());
            }
        }

        private string Peek()
        {
            return m_Pos < m_Tokens.Count ? m_Tokens[m_Pos] : null;
        }

        private string Next()
        {
            if (m_Pos >= m_Tokens.Count)
                throw new FormatException("unexpected end of script");
            return m_Tokens[m_Pos++];
        }

        private void Expect(string token)
        {
            string got = Next();
            if (got != token)
                throw new FormatException("expected '" + token + "' but found '" + got + "'");
        }

        private ISyntaxComponent ParseStatement()
        {
            CallData call = ParseCall(Word(Next()));
            ISyntaxComponent result = call;
            if (Peek() == "{")
            {
                m_Pos++;
                FunctionData func = new FunctionData(call);
                while (Peek() != "}")
                {
                    if (Peek() == ";")
                        m_Pos++;
                    else
                        func.Statements.Add(ParseStatement());
                }
                m_Pos++;
                result = func;
            }
            if (Peek() == ";")
                m_Pos++;
            return result;
        }

        private CallData ParseCall(string id)
        {
            CallData call = new CallData(id);
            if (Peek() != "(")
                return call;
            m_Pos++;
            while (Peek() != ")")
            {
                string token = Next();
                if (token == ",")
                    continue;
                if (token.Length > 0 && token[0] == '"')
                    call.Params.Add(new ValueData(token.Substring(1)));
                else if (Peek() == "(")
                    call.Params.Add(ParseCall(Word(token)));
                else
                    call.Params.Add(new ValueData(Word(token)));
            }
            m_Pos++;
            return call;
        }

        private static string Word(string token)
        {
            if (token.Length == 1 && "(){},;".IndexOf(token[0]) >= 0)
                throw new FormatException("unexpected '" + token + "'");
            return token[0] == '"' ? token.Substring(1) : token;
        }

        /// <summary>Splits into punctuation, words and strings; a string token keeps a leading '"' as its mark.</summary>
        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                {
                    while (i < text.Length && text[i] != '\n')
                        i++;
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? text.Length : end + 2;
                }
                else if ("(){},;".IndexOf(c) >= 0)
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if (c == '"' || c == '\'')
                {
                    int end = text.IndexOf(c, i + 1);
                    if (end < 0)
                        throw new FormatException("unterminated string");
                    tokens.Add("\"" + text.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "(){},;\"'".IndexOf(text[i]) < 0)
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
