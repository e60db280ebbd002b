/*
 * Builds source text in a StringBuilder and indents it by four spaces per level of _depth. Each
 * Start call writes a header line and "{" and raises the depth. Each End call lowers the depth and
 * writes "}", so Start and End must be called in pairs to keep the indentation and braces right.
 * Every string argument is followed by a space, so tokens come out separated and each header line
 * ends with a trailing space.
 */
using System.Text;

namespace GalriTec.Common.Utility
{
    /// <summary>
    /// 代码生成器
    /// </summary>
    public class CodeGenerator
    {
        private int _depth;

        private readonly StringBuilder _stringBuilder;

        public CodeGenerator()
        {
            _stringBuilder = new StringBuilder();
        }

        public string GetCode()
        {
            return _stringBuilder.ToString();
        }

        public override string ToString()
        {
            return GetCode();
        }

        /// <summary>
        /// Unlike StartMethod and StartBlock, this writes no indentation, so the header starts at
        /// column 0 at any depth. StartClass("public", "class", "Foo") gives "public class Foo "
        /// and then "{".
        /// </summary>
        public void StartClass(params string[] methodStrs)
        {
            WriteParams(methodStrs);
            WriteRawLine();
            WriteLine("{");
            _depth++;
        }

        public void EndClass()
        {
            // Lowering the depth first puts the closing brace at the same indent as its header.
            _depth--;
            WriteLine("}");
        }

        public void StartMethod(params string[] methodStrs)
        {
            WriteDepth();
            WriteParams(methodStrs);
            WriteRawLine();
            WriteLine("{");
            _depth++;
        }

        public void EndMethod()
        {
            _depth--;
            WriteLine("}");
        }

        public void StartBlock(params string[] param)
        {
            WriteDepth();
            WriteParams(param);
            WriteRawLine();
            WriteLine("{");
            _depth++;
        }

        public void EndBlock()
        {
            _depth--;
            WriteLine("}");
        }

        /// <summary>
        /// At depth 1, WriteCodeLine("int", "x", "=", "1") writes "    int x = 1 ;".
        /// </summary>
        public void WriteCodeLine(params string[] strs)
        {
            WriteDepth();
            WriteParams(strs);
            WriteRaw(";");
            WriteRawLine();
        }

        public void WriteLine(params string[] methodStrs)
        {
            WriteDepth();
            WriteParams(methodStrs);
            WriteRawLine();
        }

        /// <summary>
        /// AppendLine ends the line with Environment.NewLine, which differs between platforms.
        /// </summary>
        public void WriteRawLine(string str = "")
        {
            _stringBuilder.AppendLine(str);
        }

        /// <summary>
        /// Writes no indentation and no separator space.
        /// </summary>
        public void WriteRaw(string str)
        {
            _stringBuilder.Append(str);
        }

        private void WriteParams(params string[] strs)
        {
            foreach (string s in strs)
            {
                _stringBuilder.Append(s);
                _stringBuilder.Append(" ");
            }
        }

        private void WriteDepth()
        {
            for (int i = 0; i < _depth; i++)
            {
                WriteRaw("    ");
            }
        }
    }
}
