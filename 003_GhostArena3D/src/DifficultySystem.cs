/*
 * Loads the difficulty table from DifficultySettings.xml in the title folder: the root's first
 * child holds the index of the current setting, and each child of the second becomes a
 * DifficultySetting. The ghost and drain properties read the setting at that index, with
 * GhostSpeed adding a bonus that grows through IncreaseGhostSpeed. The file must exist, since
 * without it no settings list is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace GhostArena3D
{
    class DifficultySetting
    {
        public string Name;
        public short HealthDrain;
        public float GhostSpeed;
        public short GhostHealth;
        public float GhostSpawnTime;
        public short GhostScore;

        /// <summary>
        /// Each value is the text of the first descendant element of that name; Convert throws on
        /// text that is not a number or, for the short fields, lies outside -32768 to 32767.
        /// </summary>
        public DifficultySetting(XmlNode node)
        {
            Name = node.Attributes["name"].Value.ToString();
            HealthDrain = Convert.ToInt16(node.SelectSingleNode("descendant::HealthDrain").InnerText);
            GhostSpeed = Convert.ToSingle(node.SelectSingleNode("descendant::GhostSpeed").InnerText);
            GhostHealth = Convert.ToInt16(node.SelectSingleNode("descendant::GhostHealth").InnerText);
            GhostSpawnTime = Convert.ToSingle(node.SelectSingleNode("descendant::GhostSpawnTime").InnerText);
            GhostScore = Convert.ToInt16(node.SelectSingleNode("descendant::GhostScore").InnerText);
        }
    }

    public class DifficultySystem
    {
        int _difficulty;
        float _levelSpeed;
        List<DifficultySetting> _settings;

        public DifficultySystem()
        {
            //load up difficulty xml
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities the file
            // refers to.
            doc.XmlResolver = null;

            if (File.Exists(Path.Combine(StorageContainer.TitleLocation, "DifficultySettings.xml")))
            {
                doc.Load(Path.Combine(StorageContainer.TitleLocation, "DifficultySettings.xml"));

                // ChildNodes includes comment nodes, so an XML comment placed before these
                // elements would shift both positions.
                XmlNode node = doc.DocumentElement.ChildNodes[0];
                //set current dificuly
                _difficulty = Convert.ToInt16(node.InnerText);

                node = doc.DocumentElement.ChildNodes[1];

                _settings = new List<DifficultySetting>();

                foreach (XmlNode childNode in node.ChildNodes)
                {
                    _settings.Add(new DifficultySetting(childNode));
                }
            }

            _levelSpeed = 0.0f;

        }

        public int HealthDrain
        {
            get { return _settings[_difficulty].HealthDrain; }
        }

        public float GhostSpeed
        {
            // The bonus stacks on the chosen base: a base of 1.5 after three IncreaseGhostSpeed
            // calls gives 1.5 + 0.6 = 2.1. Only the constructor sets the bonus back to zero.
            get { return _settings[_difficulty].GhostSpeed + _levelSpeed; }
        }

        public int GhostHealth
        {
            get { return _settings[_difficulty].GhostHealth; }
        }

        public float GhostSpawnTime
        {
            get { return _settings[_difficulty].GhostSpawnTime; }
        }

        public short GhostScore
        {
            get { return _settings[_difficulty].GhostScore; }
        }

        public void SetDifficulty(int difficulty)
        {
            // Not range-checked: the value must lie between 0 and the number of settings minus
            // one, in the same order GetDifficultyNames returns the names.
            _difficulty = difficulty;
        }

        public string[] GetDifficultyNames()
        {
            List<string> names = new List<string>();

            foreach (DifficultySetting setting in _settings)
            {
                names.Add(setting.Name);
            }

            return names.ToArray();
        }

        public void IncreaseGhostSpeed()
        {
            _levelSpeed += 0.2f;
        }
    }

} //end namespace
