#pragma warning disable 1591

namespace FileExplorer.Droid {
	
	
	/// <summary>
	///  Helper class that wraps all resources defined in resource files.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
