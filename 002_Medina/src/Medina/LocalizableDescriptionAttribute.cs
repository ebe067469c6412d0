/*
 * Resolves a description attribute's text as a resource key, lazily, on the first read of
 * Description. The static ResourceManager and Culture properties of the given resources type are
 * found by reflection, and the looked-up text replaces the stored key.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;

namespace Medina
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	public sealed class LocalizableDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private readonly System.Type _resourcesType;
		/// <summary>
		/// Set before the lookup, so resolution is attempted at most once even when no
		/// ResourceManager is found; later reads return whatever DescriptionValue then holds.
		/// </summary>
		private bool _isLocalized;
		
		public LocalizableDescriptionAttribute(string description, System.Type resourcesType) : base(description)
		{
			this._resourcesType = resourcesType;
		}
		
		public override string Description
		{
			get
			{
				if (!this._isLocalized)
				{
					// Both values come from public static properties read by reflection; a value
					// of another type becomes null through "as".
					var resourceManager =
						this._resourcesType.InvokeMember("ResourceManager", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.GetProperty, null, null, new object[0]) as ResourceManager;
					var cultureInfo =
						this._resourcesType.InvokeMember("Culture", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.GetProperty, null, null, new object[0]) as CultureInfo;
					this._isLocalized = true;
					if (resourceManager != null)
					{
    					// A null culture makes GetString use the current UI culture.
    					this.DescriptionValue = resourceManager.GetString(this.DescriptionValue, cultureInfo);
					}
				}
				return this.DescriptionValue;
			}
		}
	}
}
