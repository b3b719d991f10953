/*
 * Keeps a list of at most ten high scores in descending order, each with a date, level and score,
 * and stores it as scores.xml in a storage container named Ghost Arena 3D. Load and Save only open
 * the Guide storage device selector; the matching callback does the XML read or write later, once
 * a device comes back. _scores stays null until a load finds a file or AddScore creates the list,
 * so readers must check for null.
 */
#region Using Statements

using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

#endregion


namespace GhostArena3D
{
    [Serializable]
    public class HighScore
    {
        public string Date;
        public int Level;
        public int Score;

        public HighScore() { }

        public HighScore(string date, int level, int score)
        {
            Date = date;
            Level = level;
            Score = score;
        }
    }

    public class HighScoreList
    {
        public List<HighScore> Scores
        {
            get { return _scores; }
        }

        private List<HighScore> _scores = null;
        private StorageContainer _container = null;

        public HighScoreList() { }

        void StorageDeviceSelectedForLoad(IAsyncResult result)
        {
            StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
            // Nothing is read unless a connected device came back, so in any other case _scores
            // keeps its previous value.
            if (device != null && device.IsConnected && result.IsCompleted)
            {
                _container = device.OpenContainer("Ghost Arena 3D");

                if (File.Exists(Path.Combine(_container.Path, "scores.xml")))
                {
                    FileStream stream = File.Open(Path.Combine(_container.Path, "scores.xml"), FileMode.OpenOrCreate);
                    XmlSerializer xml = new XmlSerializer(typeof(List<HighScore>));
                    // Replaces the whole list, which drops any scores added before this callback
                    // ran.
                    _scores = (List<HighScore>)xml.Deserialize(stream);
                    stream.Close();
                }

                _container.Dispose();
            }

        }

        void StorageDeviceSelectedForSave(IAsyncResult result)
        {
            StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
            if (device != null && device.IsConnected && result.IsCompleted)
            {
                _container = device.OpenContainer("Ghost Arena 3D");

                // FileMode.Create truncates an existing file, so the saved XML holds exactly the
                // current list.
                FileStream stream = File.Open(Path.Combine(_container.Path, "scores.xml"), FileMode.Create);
                XmlSerializer xml = new XmlSerializer(typeof(List<HighScore>));
                xml.Serialize(stream, _scores);
                stream.Close();

                _container.Dispose();
            }
        }

        public void Save()
        {
            object state = "GetDevice for Player One";
            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageDeviceSelectedForSave), state);
        }

        public void Load()
        {
            object state = "GetDevice for Player One";
            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageDeviceSelectedForLoad), state);
        }

        /// <summary>
        /// Inserts the new score before the first lower score, so a tie goes after the existing
        /// equal scores, then trims the list to ten. Example: with 900, 500, 300, a new 500 lands
        /// at index 2, giving 900, 500, 500, 300. On a full list of ten, a score no higher than the
        /// last one is dropped.
        /// </summary>
        public void AddScore(HighScore score)
        {
            if (_scores == null)
                _scores = new List<HighScore>();

            bool found = false;

            for (int i = 0; i < _scores.Count; ++i)
            {
                if (_scores[i].Score < score.Score)
                {
                    _scores.Insert(i, score);
                    found = true;
                    if (_scores.Count > 10)
                    {
                        // Removing index 10 drops the lowest score, the one pushed past tenth
                        // place by the insert.
                        _scores.RemoveAt(10);
                    }
                    break;
                }
            }

            if (!found && _scores.Count < 10)
            {
                _scores.Add(score);
            }
        }
    }
}
