/*
 * Loads user settings once from an XML file beside the data folder and exposes them through one
 * lazily created shared instance.
 */
using UnityEngine;
using System.IO;

namespace Assets.Scipts.Model
{
    public class UserSettingManager
    {
        public UserSettingModel USM;

        private UserSettingManager()
        {
            InitialUserSettingData();
        }

        static UserSettingManager instance = null;

        static public UserSettingManager Instance
        {
            get
            {
                // If loading throws, instance stays null, so the next access retries.
                if (instance == null)
                {
                    instance = new UserSettingManager();
                }
                return instance;
            }
        }

        void InitialUserSettingData()
        {
            // Reads UserSetting.xml from the parent of Application.dataPath, joined with a
            // backslash, and passes the whole text to XMLUtil.
            USM = XMLUtil.DeserialUserSettingModel(File.ReadAllText(Directory.GetParent(Application.dataPath).FullName + "\\UserSetting.xml"));
        }

    }
}
