using System;
using System.ComponentModel;
using System.Windows;

namespace TWS_Caller
{
   //this is a resource dictionary that displays different content during design then it does during runtime
	public class DesignTimeResourceDictionary : ResourceDictionary
	{
		private string designTimeSource;
		public string DesignTimeSource
		{
			get { return designTimeSource; }
			set
			{
				designTimeSource = value;
				// The default value of IsInDesignMode is true only inside the designer, so at
				// runtime no source is loaded.
				if ((bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).Metadata.DefaultValue)
					base.Source = new Uri(designTimeSource, UriKind.RelativeOrAbsolute);
			}
		}

		/// <summary>
		/// Hides the base Source so XAML must set DesignTimeSource; any use of it throws.
		/// </summary>
		public new Uri Source
		{
            get { throw new Exception("Use DesignTimeSource instead Source!");}
            set { throw new Exception("Use DesignTimeSource instead Source!");} 
		}
	}
}
