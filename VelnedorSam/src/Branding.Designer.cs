namespace Velnedor.Sam {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Branding {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Branding() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnedor.Sam.Branding", typeof(Branding).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap DialogImagePlaceholder100x300 {
            get {
                object obj = ResourceManager.GetObject("DialogImagePlaceholder100x300", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DialogImagePlaceholder100x420 {
            get {
                object obj = ResourceManager.GetObject("DialogImagePlaceholder100x420", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DialogImagePlaceholder50x100 {
            get {
                object obj = ResourceManager.GetObject("DialogImagePlaceholder50x100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string strCompanyURL {
            get {
                return ResourceManager.GetString("strCompanyURL", resourceCulture);
            }
        }
        
        internal static string strGenericProductName {
            get {
                return ResourceManager.GetString("strGenericProductName", resourceCulture);
            }
        }
        
        internal static string strOEMName {
            get {
                return ResourceManager.GetString("strOEMName", resourceCulture);
            }
        }
        
        internal static string strProductURL {
            get {
                return ResourceManager.GetString("strProductURL", resourceCulture);
            }
        }
        
        internal static string strSupportURL {
            get {
                return ResourceManager.GetString("strSupportURL", resourceCulture);
            }
        }
    }
}
