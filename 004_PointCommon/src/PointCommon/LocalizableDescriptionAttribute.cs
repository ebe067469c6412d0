/*
 * Treats the description text as a resource key: on the first read of Description it uses
 * reflection to get the static non-public ResourceManager and Culture of the given resources type,
 * then swaps the key for the localized string.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace PointCommon
{
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		private readonly System.Type _resourcesType;

		private bool _isLocalized;

		public LocalizableDescriptionAttribute(string description, System.Type resourcesType)
			: base(description)
		{
			_resourcesType = resourcesType;
		}

		public override string Description
		{
			get
			{
				if (!_isLocalized)
				{
					ResourceManager resourceManager = _resourcesType.InvokeMember("ResourceManager", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[0]) as ResourceManager;
					CultureInfo ci = _resourcesType.InvokeMember("Culture", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[0]) as CultureInfo;
					// Set before the lookup so the swap happens at most once; a later read would
					// otherwise use the translated text as a key.
					_isLocalized = true;
					if (resourceManager != null)
					{
						// With no manager, the raw key stays as the description.
						this.DescriptionValue = resourceManager.GetString(this.DescriptionValue, ci);
					}
				}
				return base.DescriptionValue;
			}
		}
	}
}
