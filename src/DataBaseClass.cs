/*
 * Serializable list of per-level records, each with a win flag, a level string and points, which
 * DataBaseWork stores as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataBaseClass
{
    public List<DataBase> data = new List<DataBase>();

    [System.Serializable]
    public class DataBase
    {
        public bool win;
        public string level;
        public int points;
    }
}
