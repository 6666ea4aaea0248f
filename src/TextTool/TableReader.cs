/*
 * Parses tab-separated text into rows keyed by their first cell. The first line names the columns
 * and maps each name to its position, and every later line becomes a list of all its cells, with
 * the id at position 0. GetData returns a cell by column name or by index; when the lookup fails,
 * it logs the lookup and returns an empty string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TextTool
{
    public class TableReader
    {
        Dictionary<string, int> mColumnName;
        Dictionary<string, List<string>> mDatas;
        public TableReader(string data)
        {
            string[] lines = data.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                return;
            }
            mColumnName = new Dictionary<string, int>();
            mDatas = new Dictionary<string, List<string>>();
            // Empty header entries are dropped, while row cells keep their empty entries. Header
            // names therefore line up with row cells only when no header cell is blank.
            string[] columnName = lines[0].Split(new string[] { "\t" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < columnName.Length; i++)
            {
                mColumnName.Add(columnName[i], i);
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string[] line = lines[i].Split(new string[] { "\t" }, System.StringSplitOptions.None);
                List<string> values = new List<string>();
                for (int j = 0; j < line.Length; j++)
                {
                    values.Add(line[j]);
                }
                // A repeated row id throws here, because Dictionary.Add rejects duplicates.
                mDatas.Add(values[0], values);
            }



        }
        public string GetData(string id, string columnName)
        {
            try
            {
                return mDatas[id][mColumnName[columnName]];
            }
            catch
            {
                Debug.Log("rowName:" + id + "  columnName:" + columnName);
                return string.Empty;
            }
        }

        public string GetData(string id, int columnIndex)
        {
            try
            {
                return mDatas[id][columnIndex];
            }
            catch
            {
                Debug.Log("rowName:" + id + "  columnIndex:" + columnIndex);
                return string.Empty;
            }


        }
    }
}
