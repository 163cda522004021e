using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace XlDiffLib {
    [Serializable]
    public class ProductSettings {
        public string cultureInfo = "";
        
        /// <summary>
        /// Store all settings in registry
        /// </summary>
        [XmlIgnore]
        private static string regKeyName = "HKEY_CURRENT_USER\\Software\\PelriRia Ltd\\Compare Spreadsheets for Excel\\ProductSettings";

        #region 
        [XmlIgnore]
        public System.Globalization.CultureInfo UserCultureInfo {
            get {
                return new System.Globalization.CultureInfo(cultureInfo);
            }
            set {
                // The value must not be null.
                cultureInfo = value.Name;
            }
        }
        #endregion

        /// <summary>
        /// Current implementation save to registry
        /// if you want to save to file change this code
        /// </summary>
        public void Save() {
            // SetValue creates the key if it does not exist.
            Registry.SetValue(regKeyName, "Language", cultureInfo);
        }

        /// <summary>
        /// Current implementation load from registry
        /// if you want to load from file change this code
        /// </summary>
        public static ProductSettings Load() {
            ProductSettings res = new ProductSettings();
            // GetValue returns "en" when the value is missing, but null when the key is missing;
            // then cultureInfo keeps its initializer.
            object lang = Registry.GetValue(regKeyName, "Language", "en");
            if (lang !=null)
                res.cultureInfo = (string)lang;            
            return res;
        }

    }
}
