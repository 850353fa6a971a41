namespace UI {
    
    
    /// <summary>
    ///  Un objeto ResourceManager fuertemente tipado, para buscar cadenas traducidas, etc.
    /// </summary>
    public class LocalResources {
        
        private System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("UI.LocalResources", global::System.Reflection.Assembly.GetAssembly(typeof(LocalResources)));

        public LocalResources() {}

        public string GetString(string name) {
            return rm.GetString(name);
        }
        
        public string GetString(string name, System.Globalization.CultureInfo cultureInfo) {
            return rm.GetString(name, cultureInfo);
        }
        
        public object GetObject(string name) {
            return rm.GetObject(name);
        }

        public object GetObject(string name, System.Globalization.CultureInfo cultureInfo) {
            return rm.GetObject(name, cultureInfo);
        }

        public System.IO.UnmanagedMemoryStream GetStream(string name) {
            return rm.GetStream(name);
        }

        public System.IO.UnmanagedMemoryStream GetStream(string name, System.Globalization.CultureInfo cultureInfo) {
            return rm.GetStream(name, cultureInfo);
        }

        public System.Resources.ResourceSet GetResourceSet(System.Globalization.CultureInfo culture, bool createIfNotExists, bool tryParents) {
            return rm.GetResourceSet(culture, createIfNotExists, tryParents);
        }

        public void ReleaseAllResources() {
            rm.ReleaseAllResources();
        }
        
        public string BaseName {
            get {
                return rm.BaseName;
            }
        }
        
        public bool IgnoreCase {
            get {
                return rm.IgnoreCase;
            }
        }
        
        public System.Type ResourceSetType {
            get {
                return rm.ResourceSetType;
            }
        }
    }
}
