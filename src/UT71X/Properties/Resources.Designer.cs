namespace UT71X.Properties {
	/// <summary>
	///   Strongly typed access to Properties/Resources.resx: the program icon and the toolbar
	///   images (blank placeholders).
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources() {
		}

		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("UT71X.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Icon app {
			get {
				return ((global::System.Drawing.Icon)(ResourceManager.GetObject("app", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap option {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("option", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap SIM {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SIM", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap updown {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("updown", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap _100 {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_100", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap up {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("up", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap down {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("down", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap _0 {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_0", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap step {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("step", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap single {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("single", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap _double {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("_double", resourceCulture)));
			}
		}

		internal static global::System.Drawing.Bitmap ESC {
			get {
				return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ESC", resourceCulture)));
			}
		}
	}
}
