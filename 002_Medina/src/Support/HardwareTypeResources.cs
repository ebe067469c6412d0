namespace Support {
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class HardwareTypeResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HardwareTypeResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringResources.ReadString(255), typeof(HardwareTypeResources).Assembly);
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
        
        internal static string HardwareTypeCompactMM3P {
            get {
                return ResourceManager.GetString(StringResources.ReadString(326), resourceCulture);
            }
        }

        internal static string HardwareTypeMM2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(373), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(404), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3D {
            get {
                return ResourceManager.GetString(StringResources.ReadString(435), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3DL {
            get {
                return ResourceManager.GetString(StringResources.ReadString(468), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3Reserved {
            get {
                return ResourceManager.GetString(StringResources.ReadString(503), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3SL {
            get {
                return ResourceManager.GetString(StringResources.ReadString(550), resourceCulture);
            }
        }

        internal static string HardwareTypeMM3X {
            get {
                return ResourceManager.GetString(StringResources.ReadString(585), resourceCulture);
            }
        }

        internal static string HardwareTypeMM4_MMIM_MM3P {
            get {
                return ResourceManager.GetString(StringResources.ReadString(618), resourceCulture);
            }
        }

        internal static string HardwareTypePoint {
            get {
                return ResourceManager.GetString(StringResources.ReadString(669), resourceCulture);
            }
        }

        internal static string HardwareTypePointBlue {
            get {
                return ResourceManager.GetString(StringResources.ReadString(704), resourceCulture);
            }
        }

        internal static string HardwareTypePointGreen {
            get {
                return ResourceManager.GetString(StringResources.ReadString(747), resourceCulture);
            }
        }

        internal static string HardwareTypePointOrange {
            get {
                return ResourceManager.GetString(StringResources.ReadString(792), resourceCulture);
            }
        }

        internal static string HardwareTypePointYellow {
            get {
                return ResourceManager.GetString(StringResources.ReadString(839), resourceCulture);
            }
        }

        internal static string HardwareTypeUnset {
            get {
                return ResourceManager.GetString(StringResources.ReadString(886), resourceCulture);
            }
        }

        internal static string SoftwareTypeAW1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(921), resourceCulture);
            }
        }
        
        internal static string SoftwareTypeBootstrap {
            get {
                return ResourceManager.GetString(StringResources.ReadString(952), resourceCulture);
            }
        }
        
        internal static string SoftwareTypeCV {
            get {
                return ResourceManager.GetString(StringResources.ReadString(995), resourceCulture);
            }
        }

        internal static string SoftwareTypeHubOutstation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1024), resourceCulture);
            }
        }

        internal static string SoftwareTypeIllegal {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1075), resourceCulture);
            }
        }

        internal static string SoftwareTypeInitialSystem {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1114), resourceCulture);
            }
        }
        
        internal static string SoftwareTypeMainSystem {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1165), resourceCulture);
            }
        }
        
        internal static string SoftwareTypeRemoteSatelliteUnit {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1210), resourceCulture);
            }
        }
        
        internal static string SoftwareTypeReservedHWTypeIndependent {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1273), resourceCulture);
            }
        }

        internal static string SoftwareTypeUnset {
            get {
                return ResourceManager.GetString(StringResources.ReadString(1348), resourceCulture);
            }
        }
	}
}
