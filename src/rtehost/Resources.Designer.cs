using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace rtehost
{
	[CompilerGenerated]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("rtehost.Resources", typeof(Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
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

		internal Resources()
		{
		}

		internal static Icon ArrowLeft4
		{
			get
			{
				object obj = ResourceManager.GetObject("ArrowLeft4", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon ArrowRight4
		{
			get
			{
				object obj = ResourceManager.GetObject("ArrowRight4", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon Blank
		{
			get
			{
				object obj = ResourceManager.GetObject("Blank", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon FileClose
		{
			get
			{
				object obj = ResourceManager.GetObject("FileClose", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon FileOpen
		{
			get
			{
				object obj = ResourceManager.GetObject("FileOpen", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon Help
		{
			get
			{
				object obj = ResourceManager.GetObject("Help", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon Stop
		{
			get
			{
				object obj = ResourceManager.GetObject("Stop", resourceCulture);
				return (Icon)obj;
			}
		}

		internal static Icon ViewSideTree
		{
			get
			{
				object obj = ResourceManager.GetObject("ViewSideTree", resourceCulture);
				return (Icon)obj;
			}
		}
	}
}
