namespace XlDiffLib.Extensibility
{
    // Ta razred je ustvarilo orodje StronglyTypedResourceBuilder
    // z razreda za upravljanje virov, kot je ResGen ali Visual Studio.
    // Če želite dodati ali odstraniti člana, uredite datoteko .ResX in nato znova izvedite ResGen
    // z možnostjo /str ali znova zaženite Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CmdBarButtons
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CmdBarButtons()
        {
        }

        /// <summary>
        ///   Vrne predpomnjen primerek razreda ResourceManager,
        ///   ki ga uporablja ta razred.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("XlDiffLib.Extensibility.CmdBarButtons", typeof(CmdBarButtons).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   S pomočjo te lastnosti razreda za okrepljeno tipizirane vire preglasi trenutno
        ///   vezavo niti CurrentUICulture za vsa taka iskanja virov.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string About
        {
            get
            {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }

        internal static string CmdBarName
        {
            get
            {
                return ResourceManager.GetString("CmdBarName", resourceCulture);
            }
        }

        internal static string Diff
        {
            get
            {
                return ResourceManager.GetString("Diff", resourceCulture);
            }
        }

        internal static string Help
        {
            get
            {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon help1
        {
            get
            {
                object obj = ResourceManager.GetObject("help1", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string HelpPopup
        {
            get
            {
                return ResourceManager.GetString("HelpPopup", resourceCulture);
            }
        }

        internal static string Homepage
        {
            get
            {
                return ResourceManager.GetString("Homepage", resourceCulture);
            }
        }

        internal static string Language
        {
            get
            {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon language1
        {
            get
            {
                object obj = ResourceManager.GetObject("language1", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string License
        {
            get
            {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon license_agreement
        {
            get
            {
                object obj = ResourceManager.GetObject("license_agreement", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon register
        {
            get
            {
                object obj = ResourceManager.GetObject("register", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string Registration
        {
            get
            {
                return ResourceManager.GetString("Registration", resourceCulture);
            }
        }

        internal static string Ribbon
        {
            get
            {
                return ResourceManager.GetString("Ribbon", resourceCulture);
            }
        }

        internal static string RibbonPelriRia
        {
            get
            {
                return ResourceManager.GetString("RibbonPelriRia", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon web_page
        {
            get
            {
                object obj = ResourceManager.GetObject("web_page", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
