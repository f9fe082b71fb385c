/*
 * Loads a remote settings XML document and, for each first-level node, supplies a map of child
 * element names to that node's name. LoadXmlUpdater logs any load failure and returns the document
 * anyway, which is then empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalteTia
{
    public static class XmlFactory
    {
        public enum L1Nod
        {
            Settings,
            testRes
        }
       
        /// <summary>
        /// Replaced by a new dictionary on every GetNewNodesDict call, so a dictionary already
        /// returned is not changed by later calls.
        /// </summary>
        static Dictionary<string, string> DictNewElements;

        public const string STR_L1Settings = "Settings";
        public const string STR_L1testRes = "testRes";

        static class L1SettingsNodesNames
        {
            public const string FirstTimeRun= "FirstTimeRun";
            public const string TotalClientsInstalled= "TotalClientsInstalled";
        }

        public static XmlDocument LoadXmlUpdater()
        {
            var xmlDoc = new XmlDocument();
            try
            {
                var url = "https://updates.example/Programs/update/MainSettingsUpdater.xml";
                xmlDoc.Load(url);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception Error on LoadXmlUpdater() was Thrown:\r\n\t===> " + ex);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Settings maps FirstTimeRun and TotalClientsInstalled each to "Settings"; testRes and any
        /// other value give an empty dictionary.
        /// </summary>
        public static Dictionary<string,string> GetNewNodesDict(L1Nod Level1)
        {
            DictNewElements = new Dictionary<string, string>();
            switch (Level1)
            {
                case L1Nod.Settings:
                    DictNewElements.Add(L1SettingsNodesNames.FirstTimeRun, L1Nod.Settings.ToString());
                    DictNewElements.Add(L1SettingsNodesNames.TotalClientsInstalled, L1Nod.Settings.ToString());
                    break;
                case L1Nod.testRes:
                    break;
                default:
                    break;
            }
            return DictNewElements;
        }
    }
}
