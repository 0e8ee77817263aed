namespace Sollavex.CAD.EngineDWG.WPF.Properties
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[System.Diagnostics.DebuggerNonUserCode]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager _resourceMan;

		private static global::System.Globalization.CultureInfo _resourceCulture;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.
			MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.
			EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.
				MethodImplOptions.NoInlining)]
			get
			{
				if ((_resourceMan == null))
				{
					var temp = new global::System.Resources.ResourceManager("Sollavex.CAD.EngineDWG.WPF.Properties.Resources",
						typeof(Resources).Assembly);
					_resourceMan = temp;
				}

				return _resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.
			EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.
				MethodImplOptions.NoInlining)]
			get { return _resourceCulture; }
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.
				MethodImplOptions.NoInlining)]
			set { _resourceCulture = value; }
		}
	}
}
