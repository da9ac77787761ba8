namespace dynaROCK_MiniRemote.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("dynaROCK_MiniRemote.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon, a blank placeholder.
        /// </summary>
        internal static System.Drawing.Icon IconReboundmini {
            get {
                object obj = ResourceManager.GetObject("IconReboundmini", null);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap, a blank placeholder.
        /// </summary>
        internal static System.Drawing.Bitmap Solmevia_Logo_F_2c {
            get {
                object obj = ResourceManager.GetObject("Solmevia_Logo_F_2c", null);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap, a blank placeholder.
        /// </summary>
        internal static System.Drawing.Bitmap _velvitor_Logo_NEU {
            get {
                object obj = ResourceManager.GetObject("_velvitor_Logo_NEU", null);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
