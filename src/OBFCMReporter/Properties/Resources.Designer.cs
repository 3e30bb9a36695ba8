namespace OBFCMReporter.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("OBFCMReporter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap OBDDevice_bt {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OBDDevice_bt")));
            }
        }
        
        internal static System.Drawing.Bitmap _005_cloud_computing_75_error {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_005_cloud_computing_75_error")));
            }
        }
        
        internal static System.Drawing.Bitmap _042_cloud_computing_38_connected_green {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_042_cloud_computing_38_connected_green")));
            }
        }
        
        internal static System.Drawing.Bitmap _005_cloud_computing_75_error_red {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_005_cloud_computing_75_error_red")));
            }
        }
        
        internal static System.Drawing.Bitmap AREXLOGOw {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AREXLOGOw")));
            }
        }
    }
}
