/*
 * Maps public instance fields of CsvLineData subclasses to CSV text and back, using reflection.
 * The text has two header rows, field type names such as Int32, Single and String, then field
 * names, followed by one row per object. Save builds the headers from the type and writes values
 * with their ToString. Load splits lines on commas and hands the rows to CreateDatas, which
 * matches columns by name and type and converts cells through ParseCsvField. There is no quoting,
 * so a comma or newline inside a value shifts the cells on reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

namespace GalriTec.Common.Utility
{
    /// <summary>
    /// Empty base class that limits Load and Save to types meant as CSV rows.
    /// </summary>
    public class CsvLineData { }

    public static class CsvUtility
    {
        public static List<T> Load<T>(string csv) where T : CsvLineData
        {
            List<string[]> stringLines = new List<string[]>();
            using (TextReader textReader = new StringReader(csv))
            {
                while (true)
                {
                    string line = textReader.ReadLine();
                    if (line == null) break;
                    string[] strs = line.Split(',');
                    stringLines.Add(strs);
                }
            }

            // Two lines or fewer means there are no data rows, so an empty list comes back. An
            // empty line between rows still becomes a row with one empty cell.
            if (stringLines.Count <= 2)
            {
                return new List<T>();
            }

            List<string> fieldTypeNames = new List<string>(stringLines[0]);
            List<string> fieldNames = new List<string>(stringLines[1]);
            List<string[]> dataLines = stringLines.GetRange(2, stringLines.Count - 2);

            return CreateDatas<T>(fieldNames, fieldTypeNames, dataLines);
        }

        public static string Save<T>() where T : CsvLineData
        {
            // Saving an empty list produces just the two header rows, which serve as a template
            // for the table.
            return Save(new List<T>(0));
        }

        public static string Save<T>(List<T> dataLines) where T : CsvLineData
        {
            List<FieldInfo> fieldInfos = new List<FieldInfo>(GetFieldInfos<T>());
            // Type.Name gives "Int32", "Single" and "String", so a field is kept only if its type
            // name is one of these exactly.
            var supportTypeNames = new List<string> { typeof(int).Name, typeof(float).Name, typeof(string).Name };

            for (int i = 0; i < fieldInfos.Count; i++)
            {
                if (!supportTypeNames.Contains(fieldInfos[i].FieldType.Name))
                {
                    Debug.LogWarning(fieldInfos[i].FieldType.Name + " 不是 Csv 配置文件支持的类型, 将从Csv表中移除 " + fieldInfos[i].Name + " 字段");
                    fieldInfos.RemoveAt(i);
                    // Stepping back keeps the element that RemoveAt shifted into position i from
                    // being skipped.
                    i--;
                }
            }

            var builder = new System.Text.StringBuilder();
            foreach (FieldInfo info in fieldInfos)
            {
                builder.Append(info.FieldType.Name);
                builder.Append(',');
            }
            // Each Remove drops the trailing comma, which is there only when some field remains.
            if (fieldInfos.Count > 0) builder.Remove(builder.Length - 1, 1);
            builder.Append('\n');
            foreach (FieldInfo info in fieldInfos)
            {
                builder.Append(info.Name);
                builder.Append(',');
            }
            if (fieldInfos.Count > 0) builder.Remove(builder.Length - 1, 1);
            builder.Append('\n');
            foreach (var dataLine in dataLines)
            {
                foreach (FieldInfo info in fieldInfos)
                {
                    // Values are written through ToString, and Load reads floats back with
                    // float.Parse, both using the current culture.
                    builder.Append(info.GetValue(dataLine));
                    builder.Append(',');
                }
                if (fieldInfos.Count > 0) builder.Remove(builder.Length - 1, 1);
                builder.Append('\n');
            }
            return builder.ToString();
        }

        private static FieldInfo[] GetFieldInfos<T>() where T : CsvLineData
        {
            // Instance fields only, since each row keeps its own values.
            return typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public);
        }

        private static List<T> CreateDatas<T>(List<string> fieldNames, List<string> fieldTypeNames, List<string[]> csvDataLines)
            where T : CsvLineData
        {
            List<T> res = new List<T>();
            FieldInfo[] fieldInfos = GetFieldInfos<T>();
            HashSet<string> missingFields = new HashSet<string>();
            HashSet<string> unclearFields = new HashSet<string>();
            HashSet<string> parsedFields = new HashSet<string>();
            foreach (string[] dataLine in csvDataLines)
            {
                // Skips constructors and field initialisers, so any field not filled from the CSV
                // stays at its type default rather than its declared initial value.
                T dataObject = (T)FormatterServices.GetUninitializedObject(typeof(T));

                foreach (FieldInfo field in fieldInfos)
                {
                    // Columns are looked up by name. If a name appears twice, the first column is
                    // used.
                    int index = fieldNames.IndexOf(field.Name);
                    if (index < 0)
                    {
                        missingFields.Add(field.Name);
                        continue;
                    }

                    // A column whose declared type name differs from the field's type is skipped,
                    // and the field keeps its default.
                    if (fieldTypeNames[index] != field.FieldType.Name)
                    {
                        unclearFields.Add(field.Name);
                        continue;
                    }

                    object value;
                    try
                    {
                        // A row shorter than the header throws here as well. The error is logged
                        // and the field is left at its default, while the row is still added.
                        value = ParseCsvField(fieldTypeNames[index], dataLine[index]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                        continue;
                    }

                    field.SetValue(dataObject, value);
                    parsedFields.Add(field.Name);
                }

                res.Add(dataObject);
            }

            // Each problem is logged once after all rows, because the sets remove duplicates.
            foreach (var s in missingFields)
            {
                Debug.Log(typeof(T).Name + " 的 " + s + " 字段未在 Csv 文件中找到"); 
            }
            foreach (var s in unclearFields)
            {
                Debug.Log(typeof(T).Name + " 的 " + s + " 字段与 Csv 文件中的同名字段类型不同"); 
            }
            // Any column that never filled a field on any row is reported here. This includes
            // columns with a type mismatch or a parse failure on every row.
            foreach (var s in fieldNames)
            {
                if (!parsedFields.Contains(s))
                {
                    Debug.Log("找不到 Csv 文件中的 " + s + " 字段在 " + typeof(T).Name + " 中的定义");
                }
            }
            return res;
        }

        /// <summary>
        /// int.Parse and float.Parse throw on malformed text. Any other type name throws as well,
        /// and CreateDatas catches it.
        /// </summary>
        private static object ParseCsvField(string typeName, string value)
        {
            if (typeName == typeof(int).Name)
            {
                return int.Parse(value);
            }

            if (typeName == typeof(float).Name)
            {
                return float.Parse(value);
            }

            if (typeName == typeof(string).Name)
            {
                return value;
            }

            throw new Exception("解析Csv失败 : (" + typeName + ":" + value + ")");
        }

    }
}
